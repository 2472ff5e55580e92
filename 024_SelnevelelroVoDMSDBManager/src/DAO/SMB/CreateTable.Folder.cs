/*
 * Defines the Folder table, one row per folder, keyed by an auto-incremented FolderId and holding
 * its path in EncodedAbsLocation. The Columns enum, SQL_COLUMNES and COLUMNES_TYPE are parallel
 * arrays in the same order. TempFolder reuses them, and the document commands read their path type
 * and column names from here.
 */
using System.Text;
using Selnevel.iW.Common.Library;
using Selnevel.elroVo.DMS.DBManager.SMB;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;

namespace Selnevel.elroVo.DMS.DBManager.DAO.SMB
{
    public class CDtCreateFolderTable :
                 CDtDaoCommandNonQuery
    {
        #region Definions
        internal const string TABLE_NAME = "Folder";
        #endregion

        #region Constructor
        /// <summary>
        /// Construct
        /// </summary>
        public CDtCreateFolderTable()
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
            FolderId
          ,FileLeafName
          ,Name
          ,EncodedAbsLocation
          ,FileAttributes
          ,Created
          ,Modified
          ,S_FileLeafName
          ,CrawlState
        }
        /// <summary>
        /// Names come back in declaration order, so position 3 is "EncodedAbsLocation", matching
        /// the FT[3] lookups in the document commands.
        /// </summary>
        internal static readonly string[] COLUMNES = System.Enum.GetNames(typeof(Columns));

        /// <summary>
        /// This is the running index for the row initializer. It relies on COLUMNES being set
        /// first, which holds because static initializers run in textual order.
        /// </summary>
        private static int i = 0;
        /// <summary>
        /// EncodedAbsLocation is UNIQUE NOT NULL, so at most one folder has a given path, which
        /// lets document statements resolve a single FolderId from a path. CrawlState defaults to 0
        /// and S_FileLeafName is the only nullable column.
        /// </summary>
        internal static readonly string[][] SQL_COLUMNES =
            new string[][]{
             new string[]{ "'" ,COLUMNES[i++] ,"'" ," integer "  ,"PRIMARY KEY AUTOINCREMENT UNIQUE NOT NULL" }

             ,new string[]{ "'" ,COLUMNES[i++] ,"'" ," text " ,"NOT NULL" }
             ,new string[]{ "'" ,COLUMNES[i++] ,"'" ," text " ,"NOT NULL" }
             ,new string[]{ "'" ,COLUMNES[i++] ,"'" ," text " ,"UNIQUE NOT NULL" }
             ,new string[]{ "'" ,COLUMNES[i++] ,"'" ," integer " ,"NOT NULL" }
             ,new string[]{ "'" ,COLUMNES[i++] ,"'" ," integer " ,"NOT NULL" }
             ,new string[]{ "'" ,COLUMNES[i++] ,"'" ," integer " ,"NOT NULL" }
             ,new string[]{ "'" ,COLUMNES[i++] ,"'" ," text "  ,"" }
             ,new string[]{ "'" ,COLUMNES[i++] ,"'" ," integer "  ,"NOT NULL DEFAULT '0'" }
            };
        internal static readonly System.Data.DbType[] COLUMNES_TYPE =
            new System.Data.DbType[]{
                      System.Data.DbType.Int64
                      ,System.Data.DbType.String
                      ,System.Data.DbType.String
                      ,System.Data.DbType.String
                      ,System.Data.DbType.Int32
                      ,System.Data.DbType.Int64
                      ,System.Data.DbType.Int64
                     ,System.Data.DbType.String
                      ,System.Data.DbType.Int32
            };
        /// <summary>
        /// Only the CREATE TABLE statement is emitted; no separate CREATE INDEX follows, unlike
        /// Document.
        /// </summary>
        private static readonly string COMMAND =
            DaoUtility.CreateTableSql(new StringBuilder(), TABLE_NAME, SQL_COLUMNES).Append(";")
            .ToString();
    }
}
