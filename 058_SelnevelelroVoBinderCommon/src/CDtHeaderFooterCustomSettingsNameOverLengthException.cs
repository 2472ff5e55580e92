using System;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.Binder.Common {
	/// <summary>
	/// ヘッダーフッターのお気に入りの設定の名称が長すぎる場合に送出される例外
	/// </summary>
	[Serializable]
	[CLSCompliant(false)]
	public class CDtHeaderFooterCustomSettingsNameOverLengthException : CIwException {
		#region constructors

		/// <summary>
		/// 例外クラスのデフォルトコンストラクタです.
		/// </summary>
		public CDtHeaderFooterCustomSettingsNameOverLengthException()
			: base("", "BCM", 2) {
		}

		/// <summary>
		/// 例外クラスのコンストラクタです.
		/// </summary>
		/// <param name="i_message">発生した例外を表す文字列</param>
		public CDtHeaderFooterCustomSettingsNameOverLengthException(string i_message)
			: base(i_message, "BCM", 2) {
		}

		/// <summary>
		/// 例外クラスのコンストラクタです.
		/// </summary>
		/// <param name="i_messgae">発生した例外を表す文字列</param>
		/// <param name="i_innerException">発生した内部例外を表す</param>
		public CDtHeaderFooterCustomSettingsNameOverLengthException(string i_messgae, System.Exception i_innerException)
			: base(i_messgae, i_innerException, "BCM", 2) {
		}

		/// <summary>
		/// 例外クラスのコンストラクタです.
		/// </summary>
		/// <param name="i_messgae">発生した例外を表す文字列</param>
		/// <param name="i_innerException">発生した内部例外を表す</param>
		/// <param name="i_moduleID">アプリケーションのモジュールID</param>
		/// <param name="i_returnCode">リターンコード</param>
		public CDtHeaderFooterCustomSettingsNameOverLengthException(string i_messgae, System.Exception i_innerException, string i_moduleID, int i_returnCode)
			: base(i_messgae, i_innerException, i_moduleID, i_returnCode) {
		}
		#endregion constructors
		#region methods
		/// <summary>
		/// オブジェクトを説明する String を返します。
		/// </summary>
		/// <returns>オブジェクトを説明する文字列</returns>
		public override string ToString() {
			// The base text is prefixed with "Base : " and nothing is added. The module ID and
			// return code passed to the base are the same in all constructors but the last, so
			// every throw in this file reports them alike.
			return string.Format(
				System.Globalization.CultureInfo.CurrentCulture,
				"Base : {0}",
				base.ToString());
		}
		#endregion methods
	}
}
