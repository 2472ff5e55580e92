using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Common.PDF
{
	/// <summary>
	/// 共通処理用の定義情報
	/// </summary>
	internal static class CDtDefines
	{
		/// <summary>モジュールID</summary>
		public const string MODULE_ID = "CPD";
		/// <summary>コンポーネントID (このアセンブリ用)</summary>
		public const string COMPONENT_ID = "CommonPDFDocument";

		/// <summary>内部処理用ロガー</summary>
		public static readonly CIwLogger LOGGER = CIwLogManager.GetLogger(MODULE_ID);
	}
}
