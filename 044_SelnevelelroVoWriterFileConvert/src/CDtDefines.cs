using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Writer.FileConvert
{
	/// <summary>
	/// 定数定義クラス
	/// </summary>
	internal static class CDtDefines
	{
		#region モジュール識別定義

		/// <summary>
		/// モジュールID
		/// </summary>
		internal const string MODULE_ID = "WCM";
		/// <summary>
		/// コンポーネントID
		/// </summary>
		internal const string COMPONENT_ID = "WriterLib";
		/// <summary>
		/// ロガー
		/// </summary>
		public static readonly CIwLogger LOGGER = CIwLogManager.GetLogger( MODULE_ID );

		#endregion

		#region エラーコード

		/// <summary>
		/// エラーコード
		/// </summary>
		internal enum DtErrorCode
		{
			/// <summary>
			/// 初期化エラー
			/// </summary>
			InitializeError		= 1,
			/// <summary>
			/// 終了エラー
			/// </summary>
			TerminateError		= 2,
			/// <summary>
			/// 変換エラー
			/// </summary>
			ConvertError		= 3,
			/// <summary>
			/// マーシャリングエラー
			/// </summary>
			MarshalError		= 4,
		}

		#endregion
	}
}
