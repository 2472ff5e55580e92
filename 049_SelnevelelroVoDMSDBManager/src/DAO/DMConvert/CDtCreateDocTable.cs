/*
 * Defines the Document table. The Columns enum fixes the column order; COLUMNES holds the names,
 * SQL_COLUMNES the CREATE TABLE definitions and COLUMNES_TYPE the parameter types, all indexed
 * alike. COMMAND creates the table and a unique index on (folder_id, file_leaf_name). Other
 * classes depend on these arrays by index: the shared insert skips indices 0 and 1, the
 * extended-info select names columns and parameter types through the enum, and TempDocument reuses
 * SQL_COLUMNES, so a change here reaches them all.
 */
using System.Data;
using System.Text;
using Selnevel.elroVo.DMS.DBManager.DAO.DMConvert;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;

namespace Selnevel.elroVo.DMS.DBManager.DAO.DMConvert
{
    /// <summary>
    /// [ConvertPlugin]Document作成&INDEX作成処理
    /// </summary>
    public class CDtCreateDocTable : CDtDaoCommandNonQuery
    {
        #region Static Fields
        internal const string TABLE_NAME = "Document";

        /// <summary>
        /// Names are the enum member names. GetNames orders them by value, which here equals
        /// declaration order because no member has an explicit value.
        /// </summary>
        internal static readonly string[] COLUMNES = System.Enum.GetNames(typeof(CDtCreateDocTable.Columns));

        /// <summary>
        /// Thirty members. Adding or moving a member shifts every index after it, so SQL_COLUMNES
        /// and COLUMNES_TYPE, which are written by hand in this order, must change with it. The
        /// INSERT in CDtAbstractInsertDoc builds one parameter per member from index 2, so a new
        /// member also becomes a new INSERT column and parameter.
        /// </summary>
        internal enum Columns
        {
            /// <summary>
            /// Primary key with AUTOINCREMENT; inserts omit it and let the database assign the
            /// value.
            /// </summary>
            DocumentId,
            /// <summary>
            /// Must stay at index 1. The shared INSERT lists columns from index 1 but values from
            /// index 2, and fills this column with the folder lookup subquery.
            /// </summary>
            FolderId,
            /// <summary>
            /// Together with folder_id this forms the unique key. The extended-info select binds
            /// the file-name part of a path to it.
            /// </summary>
            FileLeafName,
            Name,
            FileExtension,
            FileAttributes,
            FileSize,
            /// <summary>
            /// created and modified are integer columns bound as Int64 and read back with GetInt64.
            /// </summary>
            Created,
            Modified,
            HasAnnotation,
            TotalPages,
            HasMemo,
            Memo,
            MemoColor,
            ConvertCategory1,
            ConvertCategory2,
            ConvertCategory3,
            ConvertTag,
            ConvertAuthor,
            ConvertComment,
            /// <summary>
            /// Declared NOT NULL, so every insert must supply a state. The extended-info select
            /// picks only rows whose state is 1 or 131072.
            /// </summary>
            ExtendedInfoState,
            /// <summary>
            /// The S_ columns from here to the end are nullable text columns, each bound as String.
            /// </summary>
            S_FileLeafName,
            S_FileExtension,
            S_Memo,
            S_ConvertCategory1,
            S_ConvertCategory2,
            S_ConvertCategory3,
            S_ConvertTag,
            S_ConvertAuthor,
            S_ConvertComment,
        };

        /// <summary>
        /// ExtendedInfoState values the search queries test: not yet loaded (1), loaded (4), only
        /// the image loaded (131072).
        /// </summary>
        internal enum ExtInfoType
        {
            NOLOADED = 1,
            /// <summary>
            /// A document in this state is not returned by the extended-info select.
            /// </summary>
            LOADED = 4,
            /// <summary>
            /// The extended-info select writes 1 and 131072 as literals rather than through this
            /// enum, so changing a value here does not change that query.
            /// </summary>
            ONLYIMGLOADED = 131072,
        }
        /// <summary>
        /// Row counter for SQL_COLUMNES. Each row reads COLUMNES[i++], so row k takes the k-th
        /// name, from 0 to 29.
        /// </summary>
        private static int i = 0;
        /// <summary>
        /// Each row is quote, name, quote, type, constraint, in the shape DaoUtility.CreateTableSql
        /// takes. It is internal because CDtCreateTempDocTable builds TempDocument from this same
        /// array, which keeps the two definitions identical. It must stay below COLUMNES, since
        /// static initialisers run in textual order.
        /// </summary>
        internal static readonly string[][] SQL_COLUMNES = new string[][] {
                                                                                new string[] { "'", COLUMNES[i++], "'", " integer ", "PRIMARY KEY AUTOINCREMENT UNIQUE NOT NULL" },	// document_id
                                                                                new string[] { "'", COLUMNES[i++], "'", " integer ", "NOT NULL" },						// folder_id
                                                                                new string[] { "'", COLUMNES[i++], "'", " text ", "NOT NULL" },							// file_leaf_name
                                                                                new string[] { "'", COLUMNES[i++], "'", " text ", "NOT NULL" },							// name
                                                                                new string[] { "'", COLUMNES[i++], "'", " text ", "NOT NULL" },							// file_extension
                                                                                new string[] { "'", COLUMNES[i++], "'", " integer ", "NOT NULL" },						// file_attributes
                                                                                new string[] { "'", COLUMNES[i++], "'", " integer ", "NOT NULL" },						// file_size
                                                                                new string[] { "'", COLUMNES[i++], "'", " integer ", "NOT NULL" },						// created
                                                                                new string[] { "'", COLUMNES[i++], "'", " integer ", "NOT NULL" },						// modified
                                                                                new string[] { "'", COLUMNES[i++], "'", " Boolean ", "" },											// has_annotation
                                                                                new string[] { "'", COLUMNES[i++], "'", " integer ", "" },											// total_pages
                                                                                new string[] { "'", COLUMNES[i++], "'", " Boolean ", "" },											// has_memo
                                                                                new string[] { "'", COLUMNES[i++], "'", " text ", "" },											// memo
                                                                                new string[] { "'", COLUMNES[i++], "'", " text ", "" },											// memo_color
                                                                                new string[] { "'", COLUMNES[i++], "'", " text ", "" },											// convert_category1
                                                                                new string[] { "'", COLUMNES[i++], "'", " text ", "" },											// convert_category2
                                                                                new string[] { "'", COLUMNES[i++], "'", " text ", "" },											// convert_category3
                                                                                new string[] { "'", COLUMNES[i++], "'", " text ", "" },											// convert_tag
                                                                                new string[] { "'", COLUMNES[i++], "'", " text ", "" },											// convert_author
                                                                                new string[] { "'", COLUMNES[i++], "'", " text ", "" },											// convert_comment
                                                                                new string[] { "'", COLUMNES[i++], "'", " integer ", "NOT NULL" },						// extended_info_state
                                                                                new string[] { "'", COLUMNES[i++], "'", " text ", ""},												// s_file_leaf_name
                                                                                new string[] { "'", COLUMNES[i++], "'", " text ", ""},												// s_file_extension
                                                                                new string[] { "'", COLUMNES[i++], "'", " text ", ""},												// s_memo
                                                                                new string[] { "'", COLUMNES[i++], "'", " text ", ""},												// s_convert_category1
                                                                                new string[] { "'", COLUMNES[i++], "'", " text ", ""},												// s_convert_category2
                                                                                new string[] { "'", COLUMNES[i++], "'", " text ", ""},												// s_convert_category3
                                                                                new string[] { "'", COLUMNES[i++], "'", " text ", ""},												// s_convert_tag
                                                                                new string[] { "'", COLUMNES[i++], "'", " text ", ""},												// s_convert_author
                                                                                new string[] { "'", COLUMNES[i++], "'", " text ", ""},												// s_convert_comment
                                                                           };
        /// <summary>
        /// Indexed like the enum: DT[i] types the parameter for COLUMNES[i] in the shared insert.
        /// file_attributes is Int32 while the other integer columns are Int64, matching the
        /// GetInt32 and GetInt64 calls in the extended-info reader. has_annotation and has_memo are
        /// Boolean.
        /// </summary>
        internal static readonly DbType[] COLUMNES_TYPE = new DbType[] {
                                                                                DbType.Int64,			// document_id	
                                                                                DbType.Int64,			// folder_id
                                                                                DbType.String,			// file_leaf_name
                                                                                DbType.String,			// name
                                                                                DbType.String,			// file_extension
                                                                                DbType.Int32,			// file_attributes
                                                                                DbType.Int64,			// file_size
                                                                                DbType.Int64,			// created
                                                                                DbType.Int64,			// modified
                                                                                DbType.Boolean,		// has_annotation
                                                                                DbType.Int64,			// total_pages
                                                                                DbType.Boolean,		// has_memo
                                                                                DbType.String,		// memo
                                                                                DbType.String,		// memo_color
                                                                                DbType.String,		// convert_category1
                                                                                DbType.String,		// convert_category2
                                                                                DbType.String,		// convert_category3
                                                                                DbType.String,		// convert_tag
                                                                                DbType.String,		// convert_author
                                                                                DbType.String,		// convert_comment
                                                                                DbType.Int64,			// extended_info_state
                                                                                DbType.String,		// s_file_leaf_name
                                                                                DbType.String,		// s_file_extension
                                                                                DbType.String,		// s_memo
                                                                                DbType.String,		// s_convert_category1
                                                                                DbType.String,		// s_convert_category2
                                                                                DbType.String,		// s_convert_category3
                                                                                DbType.String,		// s_convert_tag
                                                                                DbType.String,		// s_convert_author
                                                                                DbType.String,		// s_convert_comment
                                                                            };
        /// <summary>
        /// The unique index makes a file name unique within a folder, so inserting a second
        /// Document with the same folder_id and file_leaf_name fails the constraint. It also means
        /// the extended-info select, which filters on both, matches at most one row per folder.
        /// </summary>
        private static readonly string COMMAND = DaoUtility.CreateTableSql(new StringBuilder(), TABLE_NAME, SQL_COLUMNES)	// CREATE TABLE document(~
                                                    .Append(";")																							// ;
                                                    .Append("CREATE UNIQUE INDEX idx_").Append(TABLE_NAME).Append("_1 ON ")								// CREATE UNIQUE INDEX idx_document_1 ON 
                                                    .Append(TABLE_NAME).Append("(").Append(CDtCreateDocTable.Columns.FolderId).Append(",")					// document(folder_id,
                                                    .Append(CDtCreateDocTable.Columns.FileLeafName).Append(");")											// file_leaf_name);
                                                    .ToString();
        #endregion

        #region コンストラクター
        /// <summary>
        /// コンストラクター
        /// </summary>
        public CDtCreateDocTable()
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
