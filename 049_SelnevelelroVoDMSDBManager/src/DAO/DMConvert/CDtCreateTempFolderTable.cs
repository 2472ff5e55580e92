/*
 * Creates the TempFolder table from Folder's column definitions, including the UNIQUE constraint
 * on encoded_abs_location, with no extra index.
 */
using System.Text;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;

namespace Selnevel.elroVo.DMS.DBManager.DAO.DMConvert
{
    /// <summary>
    /// [ConvertPlugin]テーブル作成処理
    /// </summary>
    public class CDtCreateTempFolderTable : CDtDaoCommandNonQuery
    {
        #region Static Fields

        internal const string TABLE_NAME = "TempFolder";
        /// <summary>
        /// The same array as Folder's names. CDtValidateSelect probes TempFolder through Folder's
        /// names and enum.
        /// </summary>
        internal static readonly string[] COLUMNES = CDtCreateFolderTable.COLUMNES;
        /// <summary>
        /// Shared with Folder, so a change to Folder's definitions also changes TempFolder.
        /// </summary>
        private static readonly string[][] SQL_COLUMNES = CDtCreateFolderTable.SQL_COLUMNES;
        private static readonly string COMMAND = DaoUtility.CreateTableSql(new StringBuilder(), TABLE_NAME, SQL_COLUMNES)										// CREATE TABLE TempFolder(~
                                                    .Append(";")																													// ;
                                                    .ToString();
        #endregion

        /// <summary>
        /// コンストラクター
        /// </summary>
        public CDtCreateTempFolderTable()
            : base(false)
        {
        }

        /// <summary>
        /// 実行するSQLの文字列表現を返します。
        /// </summary>
        public override string CommandText
        {
            get
            {
                return COMMAND;
            }
        }
    }
}
