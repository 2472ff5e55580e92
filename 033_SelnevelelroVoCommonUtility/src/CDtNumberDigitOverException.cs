using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library;

namespace Selnevel.elroVo.Common.Utility
{
	/// <summary>
	/// 桁数が制限を超えている場合にスローする例外
	/// </summary>
	[Serializable]
	[System.CLSCompliant(false)]
	public class CDtNumberDigitOverException : CIwException
	{
		/// <summary>
		///  許可する整数部の桁数を取得または設定します。
		/// </summary>
		public Int32 Int32Count { get; set; }

		/// <summary>
		/// 小数点以下何桁を取得または設定します。
		/// </summary>
		public Int32 DecimalCount { get; set; }

		/// <summary>
		/// デフォルトコンストラクタ
		/// </summary>
		public CDtNumberDigitOverException()
			: base()
		{
		}

		/// <summary>
		/// メッセージのみのコンストラクタ
		/// </summary>
		/// <param name="message">例外の原因を示すメッセージ。</param>
		public CDtNumberDigitOverException(string message)
			: base(message)
		{
		}

		/// <summary>
		/// メッセージと例外を指定したコンストラクタ
		/// </summary>
		/// <param name="message">例外の原因を示すメッセージ。</param>
		/// <param name="innerException">現在の例外の原因となった例外。innerException パラメータが null でない場合、現在の例外は、内部例外の catch ブロック内で発生します。</param>
		public CDtNumberDigitOverException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		/// <summary>
		/// ModuleIdとReturnCodeを指定したコンストラクタ
		/// </summary>
		/// <param name="message">例外の原因を示すメッセージ。</param>
		/// <param name="moduleId">モジュールID。</param>
		/// <param name="returnCode">モジュールからの戻り値</param>
		public CDtNumberDigitOverException(string message, string moduleId, int returnCode)
			: base(message, moduleId, returnCode)
		{
		}

		/// <summary>
		/// メッセージ、例外、ModuleIdとReturnCodeを指定したコンストラクタ
		/// </summary>
		/// <param name="message">例外の原因を示すメッセージ。</param>
		/// <param name="innerException">現在の例外の原因となった例外。innerException パラメータが null でない場合、現在の例外は、内部例外の catch ブロック内で発生します。</param>
		/// <param name="i_moduleId">モジュールID。</param>
		/// <param name="i_returnCode">モジュールからの戻り値</param>
		public CDtNumberDigitOverException(string message, Exception innerException, string i_moduleId, int i_returnCode)
			: base(message, innerException, i_moduleId, i_returnCode)
		{
		}

		/// <summary>
		/// オブジェクトにデータを格納
		/// </summary>
		/// <param name="info">Serialization情報</param>
		/// <param name="context">Context情報</param>
		[SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.SerializationFormatter)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// 基本オブジェクトへ
			base.GetObjectData(info, context);

			// データをキャプチャ
			info.AddValue("Module ID", this._ModuleId);
			// The keys contain spaces and are spelled exactly as shown, "Module ID" and "Retuen
			// Code"; anything that reads them must use the same strings. Int32Count and
			// DecimalCount are not written here.
			info.AddValue("Retuen Code", this._returnCode);
		}
	}
}
