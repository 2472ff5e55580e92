using System;
using System.Security.Permissions;
using System.Runtime.Serialization;
using Selnevel.iW.Common.Library;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.Common.Utility
{
	/// <summary>
	/// Codacy対応: A01-001
	/// 拡張子の制限に引っかかった場合にスローする例外
	/// </summary>
	[Serializable()]
	[System.CLSCompliant(false)]
	public class CDtInvalidExtensionException : CIwException
	{
		/// <summary>
		/// 拡張子の制限に引っかかったのエラーメッセージ
		/// </summary>
		private const string STRING_ERROR_MESSAGE = "This item's extension contains some invalid characters or strings.";

		/// <summary>
		/// 拡張子を取得または設定します。
		/// </summary>
		public string InvalidString { get; set; }

		/// <summary>
		/// 表示メッセージを取得または設定します。
		/// </summary>
		public string DisplayMessage { get; set; }

		/// <summary>
		/// メッセージIDを取得または設定します。
		/// </summary>
		public string MessageId { get; set; }

		/// <summary>
		/// エラーコードを取得または設定します。
		/// </summary>
		public string LatterErrorCode { get; set; }

		/// <summary>
		/// パラメータなしのデフォルトコンストラクタ
		/// </summary>
		public CDtInvalidExtensionException()
			: base()
		{
		}

		/// <summary>
		/// 入力パラメータ付きのコンストラクタ
		/// </summary>
		/// <param name="innerException">内部例外</param>
		public CDtInvalidExtensionException(Exception innerException)
			: base(CDtInvalidExtensionException.STRING_ERROR_MESSAGE, innerException)
		{
		}

		/// <summary>
		/// メッセージ・ModuleIDパラメータ付きのコンストラクタ
		/// </summary>
		/// <param name="i_message">表示メッセージ</param>
		/// <param name="moduleId">ModuleId</param>
		/// <param name="i_latterErrorCode">エラーコード</param>
		/// <param name="i_restrictData">拡張子データ</param>
		/// <param name="i_messageId">メッセージID</param>
		public CDtInvalidExtensionException(string i_message, string moduleId, string i_latterErrorCode, string i_restrictData, string i_messageId)
			: base(CDtInvalidExtensionException.STRING_ERROR_MESSAGE, moduleId)
		{
			// The caller's message goes into DisplayMessage, while Message keeps the fixed English
			// text. LatterErrorCode is a string, and this overload passes no return code to the
			// base.
			this.DisplayMessage = i_message;

			this.LatterErrorCode = i_latterErrorCode;

			this.InvalidString = i_restrictData;

			this.MessageId = i_messageId;
		}

		/// <summary>
		/// オブジェクトにデータを格納
		/// </summary>
		/// <param name="info">Serialization情報</param>
		/// <param name="context">Context情報</param>
		[SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);

			// All four strings are added after the base data, each under a key equal to its
			// property name.
			info.AddValue("InvalidString", this.InvalidString);

			info.AddValue("DisplayMessage", this.DisplayMessage);

			info.AddValue("MessageId", this.MessageId);

			info.AddValue("LatterErrorCode", this.LatterErrorCode);
		}
	}
}
