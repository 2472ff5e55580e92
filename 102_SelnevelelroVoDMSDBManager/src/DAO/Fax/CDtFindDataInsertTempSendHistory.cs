/*
 * Builds its insert statement once through the inherited CreateSQL, passing
 * TempSendHistoryManagement as the table name, and CommandText returns that text.
 */
using System;


namespace Selnevel.elroVo.DMS.DBManager.DAO.Fax
{
	/// <summary>
	/// 送受信履歴情報検索で取得したFax送受信情報を
	/// TempSendHistory格納テーブルに登録する際に使用するコマンド
	/// </summary>
	public class CDtFindDataInsertTempSendHistory : CDtInsertSendHistoryManagement
	{
		#region private定数

		/// <summary>コマンド文字列</summary>
		private static readonly String COMMAND = CreateSQL( "TempSendHistoryManagement" );

		#endregion private定数

		#region コンストラクタ

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CDtFindDataInsertTempSendHistory() : base()
		{
		}

		#endregion コンストラクタ

		#region プロパティ

		/// <summary>
		/// このコマンドで使用する SQL ステートメントを取得、設定します
		/// </summary>
		public override String CommandText
		{
			get { return COMMAND; }
		}

		#endregion プロパティ

	}
}
