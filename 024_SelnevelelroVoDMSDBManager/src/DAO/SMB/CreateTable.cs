/*
 * Defines the Document table, which holds one row per file in a folder, and the composite command
 * that creates all six tables. CDtCreateDocTable keeps the column enum, SQL column rows and
 * DbTypes in parallel arrays that other commands index by position. Reordering or inserting a
 * column therefore shifts every positional reader and writer. CDtCreateTables returns a fixed list
 * of create commands: Folder, Document, Thumbnail, Annotation, TempFolder and TempDocument.
 */
using System.Text;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;

namespace Selnevel.elroVo.DMS.DBManager.DAO.SMB
{
    public class CDtCreateDocTable :
                 CDtDaoCommandNonQuery
    {
        #region Definions
        internal const string TABLE_NAME = "Document";
        #endregion

        #region Constructor
        /// <summary>
        /// Construct
        /// </summary>
        public CDtCreateDocTable()
            : base(false)
        {
        }
        #endregion

        /// <summary>
        /// CommandText
        /// </summary>
        public override string CommandText { get { return COMMAND; } }

        /// <summary>
        /// Declaration order is the physical column order of the created table, and the order
        /// positional readers of d.* rely on: DocumentId is index 0 and S_FileExtension index 13.
        /// </summary>
        internal enum Columns
        {
            DocumentId
          ,FolderId
          ,FileLeafName
          ,Name
          ,FileExtension
          ,FileAttributes
          ,FileSize
          ,Created
          ,Modified
          ,HasAnnotation
          ,TotalPages
          ,ExtendedInfoState
          ,S_FileLeafName
          ,S_FileExtension
        }
        internal static readonly string[] COLUMNES = System.Enum.GetNames(typeof(Columns));

        /// <summary>
        /// This is the running index over COLUMNES for the rows below; it ends at 14.
        /// </summary>
        private static int i = 0;
        /// <summary>
        /// FolderId carries only NOT NULL, with no foreign key clause. HasAnnotation, TotalPages
        /// and the two S_ columns accept NULL. ExtendedInfoState is NOT NULL without a default, so
        /// every insert has to give it a value.
        /// </summary>
        internal static readonly string[][] SQL_COLUMNES =
           new string[][]{
            new string[]{ "'" ,COLUMNES[i++] ,"'" ," integer "  ,"PRIMARY KEY AUTOINCREMENT UNIQUE NOT NULL" }

            ,new string[]{ "'" ,COLUMNES[i++] ,"'" ," integer "  ,"NOT NULL" }
            ,new string[]{ "'" ,COLUMNES[i++] ,"'" ," text " ,"NOT NULL" }
            ,new string[]{ "'" ,COLUMNES[i++] ,"'" ," text " ,"NOT NULL" }
            ,new string[]{ "'" ,COLUMNES[i++] ,"'" ," text " ,"NOT NULL" }
            ,new string[]{ "'" ,COLUMNES[i++] ,"'" ," integer " ,"NOT NULL" }
            ,new string[]{ "'" ,COLUMNES[i++] ,"'" ," integer " ,"NOT NULL" }
            ,new string[]{ "'" ,COLUMNES[i++] ,"'" ," integer " ,"NOT NULL" }
            ,new string[]{ "'" ,COLUMNES[i++] ,"'" ," integer " ,"NOT NULL" }
            ,new string[]{ "'" ,COLUMNES[i++] ,"'" ," Boolean "  ,"" }
            ,new string[]{ "'" ,COLUMNES[i++] ,"'" ," integer "  ,"" }
            ,new string[]{ "'" ,COLUMNES[i++] ,"'" ," integer "  ,"NOT NULL" }
            ,new string[]{ "'" ,COLUMNES[i++] ,"'" ," text "  ,"" }
            ,new string[]{ "'" ,COLUMNES[i++] ,"'" ," text "  ,"" }
           };
        /// <summary>
        /// This is parallel to Columns. For example, index 5 FileAttributes is Int32 and index 9
        /// HasAnnotation is Boolean, while the other integer columns are Int64.
        /// </summary>
        internal static readonly System.Data.DbType[] COLUMNES_TYPE =
            new System.Data.DbType[]{
                    System.Data.DbType.Int64
                    ,System.Data.DbType.Int64
                    ,System.Data.DbType.String
                    ,System.Data.DbType.String
                    ,System.Data.DbType.String
                    ,System.Data.DbType.Int32
                    ,System.Data.DbType.Int64
                    ,System.Data.DbType.Int64
                    ,System.Data.DbType.Int64
                    ,System.Data.DbType.Boolean
                    ,System.Data.DbType.Int64
                    ,System.Data.DbType.Int64
                    ,System.Data.DbType.String

                    ,System.Data.DbType.String
                    };
        /// <summary>
        /// idx_Document_1 makes FolderId plus FileLeafName unique. A folder cannot hold two rows
        /// with the same leaf name, and a lookup by folder path and name matches at most one row.
        /// </summary>
        private static readonly string COMMAND =
            DaoUtility.CreateTableSql(new StringBuilder(), CDtCreateDocTable.TABLE_NAME, CDtCreateDocTable.SQL_COLUMNES)
             .Append(";")
             .Append("CREATE UNIQUE INDEX idx_").Append(CDtCreateDocTable.TABLE_NAME).Append("_1 ON ")
             .Append(CDtCreateDocTable.TABLE_NAME).Append("(")
             .Append(CDtCreateDocTable.Columns.FolderId).Append(",").Append(CDtCreateDocTable.Columns.FileLeafName)
             .Append(");")
            .ToString();

    }
    //////////////////////////////////////////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// CreateTables
    /// </summary>
    public class CDtCreateTables :
                 CDtDaoCommandMultiNonQuery
    {
        #region Constructor
        /// <summary>
        /// Construct
        /// </summary>
        public CDtCreateTables()
            : base(false)
        {
        }
        #endregion
        //////////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Commands
        /// </summary>
        /// <returns></returns>
        public override CDtDaoCommandNonQuery[] Commands()
        {
            // Returns the same static array on every call, built once for the type, so the command
            // objects in it are shared by all callers.
            return COMMANDS;
        }
        //////////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// SQL文
        /// </summary>
        private static readonly CDtDaoCommandNonQuery[] COMMANDS =
            new CDtDaoCommandNonQuery[]{
             new CDtCreateFolderTable()
             ,new CDtCreateDocTable()
             ,new CDtCreateThumbnailTable()
             ,new CDtCreateAnnotationTable()
             ,new CDtCreateTempFolderTable()
             ,new CDtCreateTempDocTable()
            };
    }
}
