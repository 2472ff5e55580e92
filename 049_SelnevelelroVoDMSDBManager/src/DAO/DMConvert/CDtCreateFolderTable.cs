/*
 * Defines the Folder table, one row per folder keyed by an autoincrement folder_id, and builds its
 * CREATE TABLE statement. The Columns enum sets the order shared by COLUMNES, SQL_COLUMNES and
 * COLUMNES_TYPE, which the TempFolder table and several Document queries reuse by index.
 */
using System.Data;
using System.Text;
using Selnevel.elroVo.DMS.DBManager.DAO.DMConvert;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;

namespace Selnevel.elroVo.DMS.DBManager.DAO.DMConvert
{
    /// <summary>
    /// [ConvertPlugin]テーブル作成処理
    /// </summary>
    public class CDtCreateFolderTable : CDtDaoCommandNonQuery
    {
        #region Static Fields
        internal const string TABLE_NAME = "Folder";

        /// <summary>
        /// Must stay above SQL_COLUMNES, because static fields initialise in textual order and the
        /// rows read from this array. CDtCreateTempFolderTable also takes this array.
        /// </summary>
        internal static readonly string[] COLUMNES = System.Enum.GetNames(typeof(CDtCreateFolderTable.Columns));

        internal enum Columns
        {
            FolderId,
            FileLeafName,
            Name,
            /// <summary>
            /// Declared UNIQUE NOT NULL, so a location maps to at most one folder. The Document
            /// insert subquery and the extended-info select rely on this to find a single folder_id
            /// for a path.
            /// </summary>
            EncodedAbsLocation,
            FileAttributes,
            Created,
            Modified,
            /// <summary>
            /// Nullable. The folder query for extended info selects rows where this column is still
            /// NULL.
            /// </summary>
            FolderColor,
            S_FileLeafName,
        };
        /// <summary>
        /// Row counter for SQL_COLUMNES, so row k takes the name COLUMNES[k], from 0 to 8.
        /// </summary>
        private static int i = 0;
        /// <summary>
        /// Internal so CDtCreateTempFolderTable can build TempFolder from the same definitions; any
        /// change here also changes TempFolder.
        /// </summary>
        internal static readonly string[][] SQL_COLUMNES = new string[][] {
                                                                                new string[] { "'", COLUMNES[i++], "'", " integer ", "PRIMARY KEY AUTOINCREMENT UNIQUE NOT NULL" },	// folder_id
                                                                                new string[] { "'", COLUMNES[i++], "'", " text ", "NOT NULL" },						// file_leaf_name
                                                                                new string[] { "'", COLUMNES[i++], "'", " text ", "NOT NULL" },						// name
                                                                                new string[] { "'", COLUMNES[i++], "'", " text ", "UNIQUE NOT NULL" },				// encoded_abs_location
                                                                                new string[] { "'", COLUMNES[i++], "'", " integer ", "NOT NULL" },						// file_attributes
                                                                                new string[] { "'", COLUMNES[i++], "'", " integer ", "NOT NULL" },						// created
                                                                                new string[] { "'", COLUMNES[i++], "'", " integer ", "NOT NULL" },						// modified
                                                                                new string[] { "'", COLUMNES[i++], "'", " text ", ""},												// folder_color
                                                                                new string[] { "'", COLUMNES[i++], "'", " text ", ""},												// s_file_leaf_name
                                                                           };
        internal static readonly DbType[] COLUMNES_TYPE = new DbType[] {
                                                                                DbType.Int64,			// folder_id	
                                                                                DbType.String,			// file_leaf_name
                                                                                DbType.String,			// name
                                                                                DbType.String,			// encoded_abs_location
                                                                                DbType.Int32,			// file_attributes
                                                                                DbType.Int64,			// created
                                                                                DbType.Int64,			// modified
                                                                                DbType.String,			// folder_color
                                                                                DbType.String,			// s_file_leaf_name
                                                                            };
        /// <summary>
        /// The UNIQUE constraint on encoded_abs_location sits inside the column definition, so no
        /// separate index statement is appended here.
        /// </summary>
        private static readonly string COMMAND = DaoUtility.CreateTableSql(new StringBuilder(), TABLE_NAME, SQL_COLUMNES)											// CREATE TABLE Folder(~
                                                    .Append(";")																								// ;
                                                    .ToString();
        #endregion
        
        #region コンストラクター
        /// <summary>
        /// コンストラクター
        /// </summary>
        public CDtCreateFolderTable()
            : base(false)
        {
        }
        #endregion

        #region 公開プロパティ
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
        #endregion
    }
}
