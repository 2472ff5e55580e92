/*
 * Defines a fixed non-query command that removes every row from TempSendHistoryManagement.
 * CreateSQL builds the DELETE text once when the type is initialized, the static COMMAND field
 * keeps it, and CommandText returns it unchanged.
 */
using System;
using System.Text;

using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;


namespace Selnevel.elroVo.DMS.DBManager.DAO.Fax
{
	/// <summary>
	/// 一時送受信情報格納テーブルを削除するコマンド
	/// </summary>
	public class CDtDeleteTemp : CDtDaoCommandNonQuery
	{
		#region private定数

		/// <summary>コマンド文字列</summary>
		private static readonly String COMMAND = CreateSQL();

		#endregion private定数

		#region コンストラクタ

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CDtDeleteTemp() : base( true )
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

		#region 静的関数

		/// <summary>
		/// SQL文字列を生成してテーブルオブジェクトに格納する
		/// </summary>
		/// <returns>String型のSQL文字列</returns>
		internal static String CreateSQL()
		{
			// A new builder is made for each call; DaoUtility.DELETE writes into it, and the
			// statement terminator is appended before the text is returned.
			StringBuilder sbuilder = new StringBuilder();

			// ------------ SQL ------------
			// ▼ DELETE
			// FROM
			//     TempSendHistoryManagement
			// ;
			// ------------ SQL ------------
			return
				DaoUtility.DELETE( sbuilder, "TempSendHistoryManagement" )
					.Append( ";" )
					.ToString();
		}

		#endregion 静的関数

	}
}
