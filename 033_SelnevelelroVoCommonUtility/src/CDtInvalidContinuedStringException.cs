/*
 * Exception derived from CIwException that carries, in InvalidContinuedString, the string named in
 * its message as made of consecutive invalid characters or strings. The two constructors that take
 * that string pass a fixed English message to the base, and one also passes a module ID and return
 * code. GetObjectData stores the string next to the base class's data.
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
	/// 連続した不正文字列が存在した時にスローする例外
	/// </summary>
	[Serializable()]
	[System.CLSCompliant(false)]
	public class CDtInvalidContinuedStringException : CIwException
	{
		/// <summary>
		/// 連続した不正文字列が存在した時のエラーメッセージ
		/// </summary>
		private const string INVALID_CONTINUED_STRING_ERROR_MESSAGE = "The String of input parameter consists of continuous invalid characters or strings.";

		/// <summary>
		/// 不正文字列を取得または設定します。
		/// </summary>
		public string InvalidContinuedString { get; set; }

		/// <summary>
		/// パラメータなしのデフォルトコンストラクタ
		/// </summary>
		public CDtInvalidContinuedStringException()
			: base()
		{
		}

		/// <summary>
		/// 制限事項パラメータ付きのコンストラクタ
		/// </summary>
		/// <param name="i_restrictData">制限事項のデータ</param>
		public CDtInvalidContinuedStringException(string i_restrictData)
			: base(CDtInvalidContinuedStringException.INVALID_CONTINUED_STRING_ERROR_MESSAGE)
		{
			// The parameterless constructor leaves this property null.
			this.InvalidContinuedString = i_restrictData;
		}

		/// <summary>
		/// 制限事項パラメータ付きのコンストラクタ
		/// ModuleIdとReturnCode付
		/// </summary>
		/// <param name="i_restrictData">制限事項のデータ</param>
		/// <param name="moduleId">ModuleId</param>
		/// <param name="returnCode">ReturnCode</param>
		public CDtInvalidContinuedStringException(string i_restrictData, string moduleId, int returnCode)
			: base(CDtInvalidContinuedStringException.INVALID_CONTINUED_STRING_ERROR_MESSAGE, moduleId, returnCode)
		{
			// Same as the constructor above, plus a module ID and return code for the base class.
			this.InvalidContinuedString = i_restrictData;
		}

		/// <summary>
		/// オブジェクトにデータを格納
		/// </summary>
		/// <param name="info">Serialization情報</param>
		/// <param name="context">Context情報</param>
		[SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// The base data is added first, then the string under its own key.
			base.GetObjectData(info, context);

			// The key "InvalidContinuedString" must match the name used when the value is read
			// back.
			info.AddValue("InvalidContinuedString", this.InvalidContinuedString);
		}
	}
}
