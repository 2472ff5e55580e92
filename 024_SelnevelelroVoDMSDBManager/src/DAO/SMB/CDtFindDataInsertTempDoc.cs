namespace Selnevel.elroVo.DMS.DBManager.DAO.SMB
{
	using Selnevel.elroVo.DMS.DBManager.Utility;

	///<summary>
	///テンポラリドキュメントテーブルへの差分データ挿入処理クラス。
	///</summary>
	public class CDtFindDataInsertTempDoc : CDtFindDataInsertDoc
	{
		///<summary>
		/// テンポラリフォルダテーブル名。
		///</summary>
		private const string F_TABLE_NAME = "TempFolder";

		///<summary>
		/// テンポラリドキュメントテーブル名。
		///</summary>
		private const string TABLE_NAME = "TempDocument";

		///<summary>
		/// SQL文を取得する。
		///</summary>
		public override string CommandText
		{
			// Built against the temporary tables, so staging never writes to the live Folder and
			// Document tables.
			get
			{
				return COMMAND;
			}
		}

		///<summary>
		/// <see cref="CDtFindDataInsertTempDoc"/> クラスの新しいインスタンスを初期化する。
		///</summary>
		public CDtFindDataInsertTempDoc()
		{
		}

		/// <summary>SQL文</summary>
		private static readonly string COMMAND = CreateSQL(F_TABLE_NAME, TABLE_NAME);
	}
}
