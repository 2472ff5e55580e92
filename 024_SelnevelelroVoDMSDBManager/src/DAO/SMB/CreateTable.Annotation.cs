/*
 * Defines the Annotation table: its column names, SQL types and constraints, the DbTypes used for
 * parameters, and the statement that creates it. The arrays are parallel, indexed in the order of
 * the Columns enum, and the create statement also adds a unique index over DocumentId and Num.
 */
using System.Text;
using Selnevel.iW.Common.Library;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;

namespace Selnevel.elroVo.DMS.DBManager.DAO.SMB
{
    public class CDtCreateAnnotationTable :
                 CDtDaoCommandNonQuery
    {
        #region Definions
        internal const string TABLE_NAME = "Annotation";
        #endregion

        #region Constructor
        /// <summary>
        /// Construct
        /// </summary>
        public CDtCreateAnnotationTable()
            : base(false)
        {
        }
        #endregion

        /// <summary>
        /// CommandText
        /// </summary>
        public override string CommandText { get { return COMMAND; } }

        internal enum Columns
        {
            DocumentId
          ,Num
          ,Annotation
          ,S_Annotation
        }
        /// <summary>
        /// Enum.GetNames returns the names in value order, which here is declaration order, so
        /// COLUMNES[0] is "DocumentId" and COLUMNES[3] is "S_Annotation".
        /// </summary>
        internal static readonly string[] COLUMNES = System.Enum.GetNames(typeof(Columns));

        /// <summary>
        /// This is the running index for the initializer below. Static initializers run in textual
        /// order, so COLUMNES is already filled when it is read, and i ends at 4.
        /// </summary>
        private static int i = 0;
        /// <summary>
        /// Each row is quote, column name, quote, SQL type, constraint; only S_Annotation accepts
        /// NULL.
        /// </summary>
        internal static readonly string[][] SQL_COLUMNES =
            new string[][]{
             new string[]{ "'" ,COLUMNES[i++] ,"'" ," integer "  ,"NOT NULL" }

             ,new string[]{ "'" ,COLUMNES[i++] ,"'" ," integer " ,"NOT NULL" }
             ,new string[]{ "'" ,COLUMNES[i++] ,"'" ," text " ,"NOT NULL" }
                      ,new string[]{ "'" ,COLUMNES[i++] ,"'" ," text "  ,"" }
            };
        /// <summary>
        /// This is parallel to Columns. DocumentId binds as Int64 and Num as Int32.
        /// </summary>
        internal static readonly System.Data.DbType[] COLUMNES_TYPE =
            new System.Data.DbType[]{
                       System.Data.DbType.Int64
                      ,System.Data.DbType.Int32
                      ,System.Data.DbType.String
                      ,System.Data.DbType.String
            };
        /// <summary>
        /// The unique index idx_Annotation_1 permits one row per DocumentId and Num pair; a second
        /// insert with the same pair fails.
        /// </summary>
        private static readonly string COMMAND =
            DaoUtility.CreateTableSql(new StringBuilder(), TABLE_NAME, SQL_COLUMNES)
            .Append(";")
             .Append("CREATE UNIQUE INDEX idx_").Append(CDtCreateAnnotationTable.TABLE_NAME).Append("_1 ON ")
             .Append(CDtCreateAnnotationTable.TABLE_NAME).Append("(")
             .Append(CDtCreateAnnotationTable.Columns.DocumentId).Append(",").Append(CDtCreateAnnotationTable.Columns.Num)
             .Append(");")
            .ToString();

    }
}
