/*
 * Exception derived from CIwException that holds, in InvalidPerfectString, the string named in its
 * message as the invalid string itself. Constructors taking that string pass a fixed English
 * message to the base, and one also passes a module ID and return code. GetObjectData adds the
 * string to the base class's serialized data.
 */
using System;
using System.Security.Permissions;
using System.Runtime.Serialization;
using Selnevel.iW.Common.Library;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.Common.Utility
{
	/// <summary>
	/// A01-001
	/// 完全一致の不正文字列があった場合にスローする例外
	/// </summary>
	[Serializable()]
	[System.CLSCompliant(false)]
	public class CDtInvalidPerfectStringException : CIwException
	{
		/// <summary>
		/// 完全一致の不正文字列があった時のエラーメッセージ
		/// </summary>
		private const string INVALID_PERFECT_STRING_ERROR_MESSAGE = "The String of input parameter is the invalid string.";

		/// <summary>
		/// 不正文字列を取得または設定します。
		/// </summary>
		public string InvalidPerfectString { get; set; }

		/// <summary>
		/// パラメータなしのデフォルトコンストラクタ
		/// </summary>
		public CDtInvalidPerfectStringException()
			: base()
		{
		}

		/// <summary>
		/// 制限事項パラメータ付きのコンストラクタ
		/// </summary>
		/// <param name="i_restrictData">制限事項のデータ</param>
		public CDtInvalidPerfectStringException(string i_restrictData)
			: base(CDtInvalidPerfectStringException.INVALID_PERFECT_STRING_ERROR_MESSAGE)
		{
			// The parameterless constructor leaves this property null.
			this.InvalidPerfectString = i_restrictData;
		}

		/// <summary>
		/// 制限事項パラメータ付きのコンストラクタ
		/// ModuleIdとReturnCode付
		/// </summary>
		/// <param name="i_restrictData">制限事項のデータ</param>
		/// <param name="moduleId">ModuleId</param>
		/// <param name="returnCode">ReturnCode</param>
		public CDtInvalidPerfectStringException(string i_restrictData, string moduleId, int returnCode)
			: base(CDtInvalidPerfectStringException.INVALID_PERFECT_STRING_ERROR_MESSAGE, moduleId, returnCode)
		{
			// Same as the constructor above, plus a module ID and return code for the base class.
			this.InvalidPerfectString = i_restrictData;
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

			// The key "InvalidPerfectString" must match the name used when the value is read back.
			info.AddValue("InvalidPerfectString", this.InvalidPerfectString);
		}
	}
}
