namespace Selnevel.elroVo.DMS.DBManager.DAO.SMB
{
	///<summary>
	///テンポラリフォルダテーブルへの差分データ挿入処理クラス。
	///</summary>
	public class CDtFindDataInsertTempFolder : CDtFindDataInsertFolder
	{
		///<summary>
		/// テンポラリフォルダテーブル名。
		///</summary>
		private const string TABLE_NAME = "TempFolder";

		///<summary>
		/// SQL文を取得する。
		///</summary>
		public override string CommandText
		{
			// Targets TempFolder, so staged folders stay apart from the live Folder table.
			get
			{
				return COMMAND;
			}
		}

		///<summary>
		/// <see cref="CDtFindDataInsertTempFolder"/> クラスの新しいインスタンスを初期化する。
		///</summary>
		public CDtFindDataInsertTempFolder()
		{
		}

		/// <summary>SQL文</summary>
		private static readonly string COMMAND = CreateSQL(TABLE_NAME);
	}
}
