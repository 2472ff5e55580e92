using System;
using System.Runtime.Serialization;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.CommonUI.FileSortDialog
{
	/// <summary>
	/// データ取り込みエラー情報
	/// </summary>
	[Serializable]
	public class CDtDataImportException : CIwException
	{
		/// <summary>
		/// データ取り込みのエラーコード
		/// </summary>
		public DtDataImportError ErrorCode { get; set; }

		/// <summary>
		/// コンストラクタ(Windows向け)
		/// </summary>
		public CDtDataImportException()
		{
			// ErrorCode starts as None; callers set it with an object initializer, as
			// CDtDataImportUtility does with Failed.
			this.ErrorCode = DtDataImportError.None;
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <param name="i_innerException">内部例外</param>
		/// <param name="i_returnCode">変換エラー時の戻り値</param>
		public CDtDataImportException(string i_message, Exception i_innerException, int i_returnCode)
			: base(i_message, i_innerException, "UFS", i_returnCode)
		{
			this.ErrorCode = DtDataImportError.None;
		}

		/// <summary>
		/// GetObjectDataをオーバーライド
		/// </summary>
		/// <param name="info">SerializationInfo</param>
		/// <param name="context">StreamingContext</param>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// A null info adds nothing, not even the base data; otherwise ErrorCode is stored
			// under the key "ErrorCode".
			if (info != null) {
				base.GetObjectData(info, context);
				info.AddValue("ErrorCode", this.ErrorCode);
			}
			return;
		}
	}
}
