/*
 * Creates the Thumbnail table, which holds binary data per document and size, plus a unique index
 * on (document_id, size). Enum order drives COLUMNES, the SQL_COLUMNES rows and COLUMNES_TYPE,
 * which must stay aligned.
 */
using System.Data;
using System.Text;
using Selnevel.elroVo.DMS.DBManager.DAO.DMConvert;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;

namespace Selnevel.elroVo.DMS.DBManager.DAO.DMConvert
{
    /// <summary>
    /// [ConvertPlugin]Thumbnail作成&INDEX作成処理
    /// </summary>
    public class CDtCreateThumbnailTable : CDtDaoCommandNonQuery
    {
        #region Static Fields
        internal const string TABLE_NAME = "Thumbnail";

        /// <summary>
        /// Must precede SQL_COLUMNES, since static initialisers run top to bottom and the rows
        /// index this array.
        /// </summary>
        internal static readonly string[] COLUMNES = System.Enum.GetNames(typeof(CDtCreateThumbnailTable.Columns));

        internal enum Columns
        {
            DocumentId,
            Size,
            Data,
        };
        /// <summary>
        /// Row counter, so row k takes COLUMNES[k].
        /// </summary>
        private static int i = 0;
        /// <summary>
        /// size is declared char(1) and data is declared blob, both NOT NULL, so every row needs a
        /// size code and a data value.
        /// </summary>
        private static readonly string[][] SQL_COLUMNES = new string[][] {
                                                                                new string[] { "'", COLUMNES[i++], "'", " integer ", "NOT NULL" },		// document_id
                                                                                new string[] { "'", COLUMNES[i++], "'", " char(1) ", "NOT NULL" },		// size
                                                                                new string[] { "'", COLUMNES[i++], "'", " blob ", "NOT NULL" },			// data
                                                                           };
        /// <summary>
        /// Types by enum index. document_id uses Int64, like the Document key it refers to.
        /// </summary>
        internal static readonly DbType[] COLUMNES_TYPE = new DbType[] {
                                                                                DbType.Int64,		// document_id	
                                                                                DbType.Byte,		// size
                                                                                DbType.Binary,		// data
                                                                            };
        /// <summary>
        /// The unique index allows one row per document and size, so a second insert for the same
        /// pair fails the constraint. No constraint ties document_id to an existing Document row.
        /// </summary>
        private static readonly string COMMAND = DaoUtility.CreateTableSql(new StringBuilder(), TABLE_NAME, SQL_COLUMNES)	// CREATE TABLE Thumbnail(~
                                                    .Append(";")																							// ;
                                                    .Append("CREATE UNIQUE INDEX idx_").Append(TABLE_NAME).Append("_1 ON ")								// CREATE UNIQUE INDEX idx_Thumbnail_1 ON 
                                                    .Append(TABLE_NAME).Append("(").Append(CDtCreateThumbnailTable.Columns.DocumentId).Append(",")			// Thumbnail(document_id,
                                                    .Append(CDtCreateThumbnailTable.Columns.Size).Append(");")																// size);
                                                    .ToString();
        #endregion

        #region コンストラクター
        /// <summary>
        /// コンストラクター
        /// </summary>
        public CDtCreateThumbnailTable()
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
