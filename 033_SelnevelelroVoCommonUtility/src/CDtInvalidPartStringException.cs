/*
 * Exception derived from CIwException that records, in InvalidPartString, the string named in its
 * message as containing invalid characters or strings. Constructors that take that string pass a
 * fixed English message to the base. One of them also passes a module ID and return code.
 * GetObjectData adds the string to the base class's serialized data.
 */
using System;

using System.Runtime.Serialization;
using System.Security.Permissions;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library;

namespace Selnevel.elroVo.Common.Utility
{
	/// <summary>
	/// Codacy対応: A01-001
	/// 途中に不正文字列があった場合にスローする例外
	/// </summary>
	[Serializable()]
	[System.CLSCompliant(false)]
	public class CDtInvalidPartStringException : CIwException
	{
		/// <summary>
		/// 途中に不正文字列があった時のエラーメッセージ
		/// </summary>
		private const string INVALID_PART_STRING_ERROR_MESSAGE = "The String of input parameter contains some invalid characters or strings.";

		/// <summary>
		/// 不正文字列を取得または設定します。
		/// </summary>
		public string InvalidPartString { get; set; }

		/// <summary>
		/// パラメータなしのデフォルトコンストラクタ
		/// </summary>
		public CDtInvalidPartStringException()
			: base()
		{
		}

		/// <summary>
		/// 制限事項パラメータ付きのコンストラクタ
		/// </summary>
		/// <param name="i_restrictData">制限事項のデータ</param>
		public CDtInvalidPartStringException(string i_restrictData)
			: base(CDtInvalidPartStringException.INVALID_PART_STRING_ERROR_MESSAGE)
		{
			// The parameterless constructor leaves this property null.
			this.InvalidPartString = i_restrictData;
		}

		/// <summary>
		/// 制限事項パラメータ付きのコンストラクタ
		/// ModuleIdとReturnCode付
		/// </summary>
		/// <param name="i_restrictData">制限事項のデータ</param>
		/// <param name="moduleId">ModuleId</param>
		/// <param name="returnCode">ReturnCode</param>
		public CDtInvalidPartStringException(string i_restrictData, string moduleId, int returnCode)
			: base(CDtInvalidPartStringException.INVALID_PART_STRING_ERROR_MESSAGE, moduleId, returnCode)
		{
			// Same as the constructor above, plus a module ID and return code for the base class.
			this.InvalidPartString = i_restrictData;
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

			// The key "InvalidPartString" must match the name used when the value is read back.
			info.AddValue("InvalidPartString", this.InvalidPartString);
		}
	}
}
