/*
 * Creates the UserIndex table, which holds key, type and value entries per document, and a unique
 * index on (document_id, key). The Columns enum fixes the order shared by COLUMNES, SQL_COLUMNES
 * and COLUMNES_TYPE.
 */
using System.Data;
using System.Text;
using Selnevel.elroVo.DMS.DBManager.DAO.DMConvert;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;

namespace Selnevel.elroVo.DMS.DBManager.DAO.DMConvert
{
    /// <summary>
    /// [ConvertPlugin]UserIndex作成&INDEX作成処理
    /// </summary>
    public class CDtCreateUserIndexTable : CDtDaoCommandNonQuery
    {
        #region Static Fields
        internal const string TABLE_NAME = "UserIndex";

        /// <summary>
        /// Static initialisers run in textual order, so this must stay above SQL_COLUMNES, whose
        /// rows read it. CDtValidateSelect also takes the DocumentId name from here.
        /// </summary>
        internal static readonly string[] COLUMNES = System.Enum.GetNames(typeof(CDtCreateUserIndexTable.Columns));

        internal enum Columns
        {
            DocumentId,
            Key,
            Type,
            Value,
            S_Value,
        };
        /// <summary>
        /// Counter for the rows below; row k uses COLUMNES[k], from 0 to 4.
        /// </summary>
        private static int i = 0;
        /// <summary>
        /// document_id, key and type are NOT NULL, while value and s_value may be NULL, so an entry
        /// can exist with only a key and a type.
        /// </summary>
        private static readonly string[][] SQL_COLUMNES = new string[][] {
                                                                                new string[] { "'", COLUMNES[i++], "'", " integer ", "NOT NULL" },		// document_id
                                                                                new string[] { "'", COLUMNES[i++], "'", " text ", "NOT NULL" },			// key
                                                                                new string[] { "'", COLUMNES[i++], "'", " text ", "NOT NULL" },			// type
                                                                                new string[] { "'", COLUMNES[i++], "'", " text ", "" },									// value
                                                                                new string[] { "'", COLUMNES[i++], "'", " text ", "" },									// s_value
                                                                           };
        /// <summary>
        /// Parameter types by enum index; every column after document_id is bound as String.
        /// </summary>
        internal static readonly DbType[] COLUMNES_TYPE = new DbType[] {
                                                                                DbType.Int64,		    // document_id	
                                                                                DbType.String,		    // key
                                                                                DbType.String,		    // type
                                                                                DbType.String,		    // value
                                                                                DbType.String,		    // s_value
                                                                            };
        /// <summary>
        /// The unique index permits one entry per key for each document, so inserting the same
        /// document_id and key again fails. Type and value are not part of the key, so two entries
        /// that differ only in type still collide.
        /// </summary>
        private static readonly string COMMAND = DaoUtility.CreateTableSql(new StringBuilder(), TABLE_NAME, SQL_COLUMNES)	// CREATE TABLE UserIndex(~
                                                    .Append(";")																							// ;
                                                    .Append("CREATE UNIQUE INDEX idx_").Append(TABLE_NAME).Append("_1 ON ")								// CREATE UNIQUE INDEX idx_UserIndex_1 ON 
                                                    .Append(TABLE_NAME).Append("(").Append(CDtCreateUserIndexTable.Columns.DocumentId).Append(",")		// UserIndex(document_id,
                                                    .Append(CDtCreateUserIndexTable.Columns.Key).Append(");")											    // key);
                                                    .ToString();
        #endregion

        #region コンストラクター
        /// <summary>
        /// コンストラクター
        /// </summary>
        public CDtCreateUserIndexTable()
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
