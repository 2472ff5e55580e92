/*
 * Defines the Thumbnail table, which stores binary Data for each document and Size value. It keeps
 * parallel arrays for names, SQL definitions and DbTypes, and a create statement that adds a
 * unique index over DocumentId and Size.
 */
using System;
using System.Text;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;

namespace Selnevel.elroVo.DMS.DBManager.DAO.SMB
{
    public class CDtCreateThumbnailTable :
                 CDtDaoCommandNonQuery
    {
        #region Definions
        internal const string TABLE_NAME = "Thumbnail";
        #endregion

        #region Constructor
        /// <summary>
        /// Construct
        /// </summary>
        public CDtCreateThumbnailTable()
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
          ,Size
          ,Data
          ,Created
        }
        internal static readonly string[] COLUMNES = System.Enum.GetNames(typeof(Columns));

        /// <summary>
        /// This is the running index over COLUMNES for the rows below; it ends at 4.
        /// </summary>
        private static int i = 0;
        /// <summary>
        /// Size is a single-character column and Created defaults to 0; all four columns are NOT
        /// NULL.
        /// </summary>
        internal static readonly string[][] SQL_COLUMNES =
            new string[][]{
             new string[]{ "'" ,COLUMNES[i++] ,"'" ," integer "  ,"NOT NULL" }

             ,new string[]{ "'" ,COLUMNES[i++] ,"'" ," char(1) " ,"NOT NULL" }
             ,new string[]{ "'" ,COLUMNES[i++] ,"'" ," blob " ,"NOT NULL" }
             ,new string[]{ "'" ,COLUMNES[i++] ,"'" ," integer "  ,"NOT NULL DEFAULT '0'" }
            };
        /// <summary>
        /// Size binds as DbType.Byte although its SQL type is char(1); Data at index 2 binds as
        /// Binary.
        /// </summary>
        internal static readonly System.Data.DbType[] COLUMNES_TYPE =
            new System.Data.DbType[]{
         System.Data.DbType.Int64
                      ,System.Data.DbType.Byte
                      ,System.Data.DbType.Binary
                      ,System.Data.DbType.Int64
            };
        /// <summary>
        /// idx_Thumbnail_1 permits one row per document for each Size value; a repeated pair fails
        /// on insert.
        /// </summary>
        private static readonly string COMMAND =
            DaoUtility.CreateTableSql(new StringBuilder(), TABLE_NAME, SQL_COLUMNES)
             .Append(";")
             .Append("CREATE UNIQUE INDEX idx_").Append(CDtCreateThumbnailTable.TABLE_NAME).Append("_1 ON ")
             .Append(CDtCreateThumbnailTable.TABLE_NAME).Append("(")
             .Append(CDtCreateThumbnailTable.Columns.DocumentId).Append(",").Append(CDtCreateThumbnailTable.Columns.Size)
             .Append(");")
            .ToString();

    }
}
