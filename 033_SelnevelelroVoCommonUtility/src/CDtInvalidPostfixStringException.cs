/*
 * Exception derived from CIwException that stores, in InvalidPostfixString, the string its message
 * names as containing invalid characters or strings. Its fixed message has the same text as the
 * prefix and part exceptions. Constructors taking the string pass that message to the base, and
 * one also passes a module ID and return code. GetObjectData adds the string after the base
 * class's data.
 */
using System;
using System.Security.Permissions;
using System.Runtime.Serialization;
using Selnevel.iW.Common.Library;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.Common.Utility
{
	/// <summary>
	/// Codacy対応: A01-001
	/// 後方一致の不正文字列があった場合にスローする例外
	/// </summary>
	[Serializable()]
	[System.CLSCompliant(false)]
	public class CDtInvalidPostfixStringException : CIwException
	{
		/// <summary>
		/// 後方一致の不正文字列があった時のエラーメッセージ
		/// </summary>
		private const string INVALID_POSTFIX_STRING_ERROR_MESSAGE = "The String of input parameter contains some invalid characters or strings.";

		/// <summary>
		/// 不正文字列を取得または設定します。
		/// </summary>
		public string InvalidPostfixString { get; set; }

		/// <summary>
		/// パラメータなしのデフォルトコンストラクタ
		/// </summary>
		public CDtInvalidPostfixStringException()
			: base()
		{
		}

		/// <summary>
		/// 制限事項パラメータ付きのコンストラクタ
		/// </summary>
		/// <param name="i_restrictData">制限事項のデータ</param>
		public CDtInvalidPostfixStringException(string i_restrictData)
			: base(CDtInvalidPostfixStringException.INVALID_POSTFIX_STRING_ERROR_MESSAGE)
		{
			// The parameterless constructor leaves this property null.
			this.InvalidPostfixString = i_restrictData;
		}

		/// <summary>
		/// 制限事項パラメータ付きのコンストラクタ
		/// ModuleIdとReturnCode付
		/// </summary>
		/// <param name="i_restrictData">制限事項のデータ</param>
		/// <param name="moduleId">ModuleId</param>
		/// <param name="returnCode">ReturnCode</param>
		public CDtInvalidPostfixStringException(string i_restrictData, string moduleId, int returnCode)
			: base(CDtInvalidPostfixStringException.INVALID_POSTFIX_STRING_ERROR_MESSAGE, moduleId, returnCode)
		{
			// Same as the constructor above, plus a module ID and return code for the base class.
			this.InvalidPostfixString = i_restrictData;
		}

		/// <summary>
		/// オブジェクトにデータを格納
		/// </summary>
		/// <param name="info">Serialization情報</param>
		/// <param name="context">Context情報</param>
		[SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// The base class's data is written before this class's own value.
			base.GetObjectData(info, context);

			// The key "InvalidPostfixString" must match the name used when the value is read back.
			info.AddValue("InvalidPostfixString", this.InvalidPostfixString);
		}
	}
}
