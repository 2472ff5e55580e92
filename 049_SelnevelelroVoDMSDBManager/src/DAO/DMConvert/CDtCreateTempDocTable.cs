/*
 * Creates TempDocument with exactly Document's column definitions, plus a unique index on
 * (folder_id, file_leaf_name) named idx_TempDocument_1.
 */
using System.Text;
using Selnevel.elroVo.DMS.DBManager.DAO.DMConvert;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;

namespace Selnevel.elroVo.DMS.DBManager.DAO.DMConvert
{
    /// <summary>
    /// [ConvertPlugin]Document作成&INDEX作成処理
    /// </summary>
    public class CDtCreateTempDocTable : CDtDaoCommandNonQuery
    {
        internal const string TABLE_NAME = "TempDocument";
        /// <summary>
        /// This is the same array object as Document's, so the two tables cannot drift apart;
        /// editing Document's definitions changes this table too.
        /// </summary>
        private static readonly string[][] SQL_COLUMNES = CDtCreateDocTable.SQL_COLUMNES;
        /// <summary>
        /// The index columns come from CDtCreateDocTable.Columns, so, as in Document, a file name
        /// can appear only once per folder in TempDocument.
        /// </summary>
        private static readonly string COMMAND = DaoUtility.CreateTableSql(new StringBuilder(), TABLE_NAME, SQL_COLUMNES)	// CREATE TABLE TempDocument(~
                                                    .Append(";")																							// ;
                                                    .Append("CREATE UNIQUE INDEX idx_").Append(TABLE_NAME).Append("_1 ON ")								// CREATE UNIQUE INDEX idx_TempDocument_1 ON 
                                                    .Append(TABLE_NAME).Append("(").Append(CDtCreateDocTable.Columns.FolderId).Append(",")					// TempDocument(folder_id,
                                                    .Append(CDtCreateDocTable.Columns.FileLeafName).Append(");")											// file_leaf_name);
                                                    .ToString();
        /// <summary>
        /// コンストラクター
        /// </summary>
        public CDtCreateTempDocTable()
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
