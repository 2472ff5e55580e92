/*
 * Creates the Annotation table and a unique index on (document_id, num), as one two-statement
 * command held in COMMAND. Column names come from the Columns enum names, so enum order, COLUMNES,
 * the SQL_COLUMNES rows and COLUMNES_TYPE must all list the columns in the same order.
 */
using System.Data;
using System.Text;
using Selnevel.elroVo.DMS.DBManager.DAO.DMConvert;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;

namespace Selnevel.elroVo.DMS.DBManager.DAO.DMConvert
{
    /// <summary>
    /// [ConvertPlugin]Annotation作成&INDEX作成処理
    /// </summary>
    public class CDtCreateAnnotationTable : CDtDaoCommandNonQuery
    {
        #region Static Fields
        internal const string TABLE_NAME = "Annotation";

        /// <summary>
        /// Static fields initialise in textual order, so this must stay above SQL_COLUMNES. If it
        /// were moved below, it would still be null when the rows index it, and the type
        /// initializer would throw.
        /// </summary>
        internal static readonly string[] COLUMNES = System.Enum.GetNames(typeof(CDtCreateAnnotationTable.Columns));

        internal enum Columns
        {
            DocumentId,
            Num,
            Annotation,
            S_Annotation,
        };
        /// <summary>
        /// Counter advanced by each row of SQL_COLUMNES, so the rows take names 0 to 3 in row
        /// order; it is read only during static initialisation.
        /// </summary>
        private static int i = 0;
        private static readonly string[][] SQL_COLUMNES = new string[][] {
                                                                                new string[] { "'", COLUMNES[i++], "'", " integer ", "NOT NULL" },		// document_id
                                                                                new string[] { "'", COLUMNES[i++], "'", " integer ", "NOT NULL" },		// num
                                                                                new string[] { "'", COLUMNES[i++], "'", " text ", "NOT NULL" },			// annotation
                                                                                new string[] { "'", COLUMNES[i++], "'", " text ", "" },									// s_annotation
                                                                           };
        /// <summary>
        /// Parameter types by enum index. num is Int32, while document_id is Int64 to match the
        /// Document key type.
        /// </summary>
        internal static readonly DbType[] COLUMNES_TYPE = new DbType[] {
                                                                                DbType.Int64,		    // document_id	
                                                                                DbType.Int32,		    // num
                                                                                DbType.String,		    // annotation
                                                                                DbType.String,		    // s_annotation
                                                                            };
        /// <summary>
        /// The unique index rejects a second row with the same document_id and num, so each number
        /// appears once per document. A semicolon joins the CREATE TABLE and the index statement
        /// into one command string.
        /// </summary>
        private static readonly string COMMAND = DaoUtility.CreateTableSql(new StringBuilder(), TABLE_NAME, SQL_COLUMNES)	// CREATE TABLE Annotation(~
                                                    .Append(";")																							// ;
                                                    .Append("CREATE UNIQUE INDEX idx_").Append(TABLE_NAME).Append("_1 ON ")								// CREATE UNIQUE INDEX idx_Annotation_1 ON 
                                                    .Append(TABLE_NAME).Append("(").Append(CDtCreateAnnotationTable.Columns.DocumentId).Append(",")		// Annotation(document_id,
                                                    .Append(CDtCreateAnnotationTable.Columns.Num).Append(");")											    // num);
                                                    .ToString();
        #endregion

        #region コンストラクター
        /// <summary>
        /// コンストラクター
        /// </summary>
        public CDtCreateAnnotationTable()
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
