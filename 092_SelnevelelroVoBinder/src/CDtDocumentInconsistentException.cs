/*
 * Defines the exception thrown when a document structure conflicts with the data it is given.
 * Every constructor passes its message to CIwException together with this module's ID and the
 * DocumentInconsistentError code, and the parameterless constructor supplies an empty message.
 * CDtDefines holds the module-wide values: the module ID, a shared logger and the error-code enum.
 */
using System;
using System.Globalization;

namespace Selnevel.elroVo.Binder
{
	/// <summary>
	/// Document構造が指定されたデータと矛盾が発生したときにスローされる。
	/// </summary>
	[Serializable]
	[CLSCompliant(false)]
	public class CDtDocumentInconsistentException : Selnevel.iW.Common.Exception.CIwException
	{

		#region コンストラクタ

		/// <summary>
		/// <inheritdoc cref="CDtDocumentInconsistentException" />コンストラクタ
		/// </summary>
		public CDtDocumentInconsistentException() : base("", CDtDefines.MODULE_ID, (Int32)CDtDefines.DtErrorCode.DocumentInconsistentError) { }
		
		/// <summary>
		/// <inheritdoc cref="CDtDocumentInconsistentException" />コンストラクタ
		/// </summary>
		/// <param name="i_message">エラーメッセージ</param>
		public CDtDocumentInconsistentException(String i_message) : base(i_message, CDtDefines.MODULE_ID, (Int32)CDtDefines.DtErrorCode.DocumentInconsistentError) { }

		/// <summary>
		/// <inheritdoc cref="CDtDocumentInconsistentException" />コンストラクタ
		/// </summary>
		/// <param name="i_messgae">エラーメッセージ</param>
		/// <param name="i_innerException">内部例外</param>
		public CDtDocumentInconsistentException(String i_messgae, Exception i_innerException) : base(i_messgae, i_innerException, CDtDefines.MODULE_ID, (Int32)CDtDefines.DtErrorCode.DocumentInconsistentError) { }
		#endregion
		#region ToString

		/// <summary>
		/// CIwException インスタンスを表す文字列を作成する
		/// </summary>
		///	<returns>
		/// このメソッドは、メンバがすべて出力されていいる CIwException を表す文字列を返します。
		/// </returns>
		public override string ToString()
		{
			// Prefixes the base description with "Base : " and adds no fields of its own.
			return String.Format(CultureInfo.CurrentCulture, "Base : {0}", base.ToString());
		}

		#endregion ToString
	}
    /// <summary>
    /// クラス定義
    /// </summary>
    internal static class CDtDefines
    {
        /// <summary>
        /// Serves both as the module ID passed with each exception here and as the name under which
        /// the shared logger is obtained.
        /// </summary>
        public const String MODULE_ID = "BNL";

        /// <summary>ログ出力用として各クラスを跨いでアクセス出来るようするために、クラスの外で生成しておく。</summary>
		/// <remarks><see cref="CDtDefines"/>クラスのインスタンスを用意した時点でインスタンスが生成される</remarks>
		public static readonly Selnevel.iW.Common.Library.Log.CIwLogger LOGGER = Selnevel.iW.Common.Library.Log.CIwLogManager.GetLogger(MODULE_ID);
		
        /// <summary>
        /// Codes are cast to Int32 when passed to CIwException, so the number, not the name, is
        /// what an exception carries. Existing values must therefore keep their numbers.
        /// </summary>
        public enum DtErrorCode : int
        {
            /// <summary>不明なエラーが発生した場合</summary>
            UnknownError = 0,
            /// <summary>Document構造が指定されたデータと矛盾が発生した場合。CDtDocumentStructure.Load</summary>
            DocumentInconsistentError = 1,
            /// <summary>PJOBのバージョンが上位の場合。CDtDocumentStructure.Load</summary>
            UpperVersionError = 2,
            /// <summary>サポートされないセキュリティ付きPDFの場合。</summary>
            UnsupportedSecurityPdfError = 3,
            /// <summary>PJOBのバージョンが下位の場合。CDtDocumentStructure.Load</summary>
            LowerVersionError = 4,
            /// <summary>取り込んだPDFの1ページの用紙サイズが制限（600cm）を超えていた場合</summary>
            OverMaxPageSizeError = 5,
            /// <summary>ディスクに事前に見積もった容量が確保できない場合。CDtPaper.Make</summary>
            DiskNoSpaceError = 6
        }
    }
}
