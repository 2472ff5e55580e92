using Selnevel.iW.Common.Exception;
using System;
using System.Globalization;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon {

	/// <summary>
	/// 画像フォーマットが不明な場合に発生する例外
	/// </summary>
	[Serializable]
	[System.CLSCompliant(false)]
	public class CDtInvalidImageFormatException : CIwException {
		/// <summary>
		/// モジュール名
		/// </summary>
		private const string MODULE_ID = "AEC";

		/// <summary>
		/// デフォルトコンストラクタ
		/// </summary>
		public CDtInvalidImageFormatException() {
		}

		/// <summary>
		/// エラーメッセージと内部例外を指定するコンストラクタ
		/// </summary>
		/// <param name="i_message">エラーメッセージ。</param>
		/// <param name="i_exception">内部例外。</param>
		public CDtInvalidImageFormatException(string i_message, Exception i_exception)
			: base(i_message, i_exception, MODULE_ID) {
		}

		/// <summary>
		/// クラスの情報を文字列化して返す
		/// </summary>
		/// <returns>クラスの情報の文字列</returns>
		public override string ToString() {
			// The literal "Base" goes before the base string, giving "Base : " followed by the
			// base output.
			return (String.Format(CultureInfo.CurrentCulture, "{0} : {1}", "Base", base.ToString()));
		}
	}

}
