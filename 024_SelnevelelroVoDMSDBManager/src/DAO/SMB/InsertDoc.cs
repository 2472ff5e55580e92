/*
 * Holds a generic document insert base and two lookups of a document by folder path and leaf name.
 * CDtAbstractInsertDoc builds an INSERT into Document that resolves FolderId inside the statement
 * from the folder's EncodedAbsLocation, so callers pass a path rather than an id. CDtSelectDoc
 * returns the whole document row plus the folder path. CDtSelectCompDoc returns only the size and
 * modification time. In each, parameters are registered in CreateParameters and filled by
 * position, so the registration order has to match the order of the placeholders in the SQL text.
 */
using System;
using System.Data.Common;
using System.Text;
using Selnevel.elroVo.DMS.DBManager.SMB;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;

namespace Selnevel.elroVo.DMS.DBManager.DAO.SMB
{
    /// <summary>
    /// InsertDoc
    /// </summary>
    public abstract class CDtAbstractInsertDoc<TParam> : CDtDaoCommandNonQuery<TParam>
            where TParam : new()
    {
        #region Constructor
        /// <summary>
        /// Construct
        /// </summary>
        protected CDtAbstractInsertDoc()
            : base(false)
        {
        }
        #endregion
        #region Definions
        /// <summary>
        /// Table名
        /// </summary>
        private const string F_TABLE_NAME = CDtCreateFolderTable.TABLE_NAME;
        /// <summary>
        /// Table名
        /// </summary>
        private const string TABLE_NAME = CDtCreateDocTable.TABLE_NAME;
        #endregion

        #region Define DbCommand
        //////////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// CommandText
        /// </summary>
        public override string CommandText{ get{ return COMMAND; }}
        //////////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// ドキュメント列
        /// </summary>
        private static readonly string[] D = CDtCreateDocTable.COLUMNES;
        /// <summary>
        /// ドキュメントの型
        /// </summary>
        private static readonly System.Data.DbType[] DT = CDtCreateDocTable.COLUMNES_TYPE;
        /// <summary>
        /// フォルダの型
        /// </summary>
        private static readonly System.Data.DbType[] FT = CDtCreateFolderTable.COLUMNES_TYPE;

        /// <summary>
        /// SQL文
        /// </summary>
        internal static string CreateSQL(string fTable, string dTable)
        {
            // The text reads INSERT into dTable with the Document columns from index 1, then
            // VALUES with the subquery (SELECT FolderId FROM fTable WHERE
            // EncodedAbsLocation=@EncodedAbsLocation), then "@" plus each column from index 2.
            // DocumentId, index 0, is left to AUTOINCREMENT. If no folder has the path, the
            // subquery yields NULL and the NOT NULL FolderId rejects the row. A repeated folder
            // and leaf name violates the unique index. Column lists always come from Document, so
            // dTable must have Document's layout. The static COMMAND calls this once per closed
            // generic type, with Folder and Document.
            return

            DaoUtility.AppendCols(DaoUtility.WHERE(DaoUtility.FROM(DaoUtility.SELECT(DaoUtility.VALUES(DaoUtility.AppendCols(DaoUtility.INSERT(new StringBuilder(), dTable).Append("("), CDtAbstractInsertDoc<TParam>.D, 1).Append(")"))
                .Append("(").Append("("))
                .Append(CDtCreateFolderTable.Columns.FolderId))
                .Append(fTable))
                .Append(CDtCreateFolderTable.Columns.EncodedAbsLocation).Append("=@").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation)
                .Append("),"),
                "@", CDtAbstractInsertDoc<TParam>.D, 2)
                .Append(");")
                .ToString();

        }
        /// <summary>
        /// SQL文
        /// </summary>
        private static readonly string COMMAND = CDtAbstractInsertDoc<TParam>.CreateSQL(F_TABLE_NAME, TABLE_NAME);
        //////////////////////////////////////////////////////////////////////////////////////////////////////////
        #endregion
        //////////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// CreateParameters
        /// </summary>
        protected override void CreateParameters()
        {
            // The first parameter is the folder path for the subquery, typed with FT[3], the
            // String type of Folder.EncodedAbsLocation. It is added first because it is the first
            // placeholder in the text.
            ParameterAdd("@" + CDtCreateFolderTable.Columns.EncodedAbsLocation, FT[3]);
            // Starting at 2 matches the VALUES list, which begins at FileLeafName; FolderId, index
            // 1, comes from the subquery instead of a parameter. This gives 13 parameters in all:
            // position 0 is the path, and positions 1 to 12 are FileLeafName through
            // S_FileExtension.
            for (int i = 2; i < D.Length; i++)
            {
                ParameterAdd("@" + D[i], DT[i]);
            }
        }
        //////////////////////////////////////////////////////////////////////////////////////////////////////////
    }
    //////////////////////////////////////////////////////////////////////////////////////////////////////////////
    //////////////////////////////////////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// 冊子ドキュメントを取得(パスで検索)
    /// </summary>
    public class CDtSelectDoc :
                 CDtDaoCommandQuery<CDtSelectDoc.Param, CDtDbmItemInfo>
    {
        #region NestedType
        /// <summary>
        /// 検索ための値
        /// </summary>
        public class Param
        {
            /// <summary>
            /// This is the folder path, compared with Folder.EncodedAbsLocation.
            /// </summary>
            public string Path { get; set; }
            /// <summary>
            /// This is the leaf name, compared with Document.FileLeafName.
            /// </summary>
            public string Name { get; set; }
        }
        #endregion
        #region Definions
        /// <summary>
        /// Table名
        /// </summary>
        private const string TABLE_NAME = CDtCreateDocTable.TABLE_NAME;
        #endregion
        #region Constructor
        /// <summary>
        /// Construct
        /// </summary>
        public CDtSelectDoc()
            : base(false)
        {
        }
        #endregion

        #region Define DbCommand
        //////////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// CommandText
        /// </summary>
        public override string CommandText { get { return COMMAND; } }
        //////////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// NewParameters
        /// </summary>
        /// <returns></returns>
        protected override Param NewParameters()
        {
            // Returns an empty Param whose Path and Name start as null.
            return new CDtSelectDoc.Param();
        }
        //////////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// InternalCreateParameters
        /// </summary>
        protected override void CreateParameters()
        {
            // Parameter 0 is the folder path, typed like Folder.EncodedAbsLocation, and parameter
            // 1 is the leaf name, typed like Document.FileLeafName; both are String. The statement
            // joins Document d to Folder f on FolderId and filters on both values.
            ParameterAdd("@" + CDtCreateFolderTable.Columns.EncodedAbsLocation, FT[3]);
            ParameterAdd("@" + CDtCreateDocTable.Columns.FileLeafName, DT[2]);
        }
        //////////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// SetDbParameters
        /// </summary>
        /// <param name="dbParameters"></param>
        /// <param name="parameters"></param>
        protected override void SetDbParameters(DbParameterCollection dbParameters, CDtSelectDoc.Param parameters)
        {
            // Both arguments are checked before use; a null raises ArgumentNullException naming
            // it.
            if (dbParameters == null) { throw new ArgumentNullException("dbParameters"); }
            if (parameters == null) { throw new ArgumentNullException("parameters"); }

            // Path goes to position 0 and Name to position 1, as registered in CreateParameters.
            dbParameters[0].Value = parameters.Path;
            dbParameters[1].Value = parameters.Name;
        }
        //////////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Read
        /// </summary>
        /// <param name="r"></param>
        /// <returns></returns>
        protected override CDtDbmItemInfo Read(DbDataReader r)
        {
            if (r == null) { throw new ArgumentNullException("r"); }

            // A new item is returned even when no row matches, so the result is never null; with
            // no match its fields keep their default values.
            CDtDbmItemInfo result = new CDtDbmItemInfo();
            // Only the first row is read. The unique indexes on the folder path and on folder plus
            // leaf name allow at most one match.
            if (r.Read())
            {
                // Columns are read by position in Columns enum order, because d.* yields
                // Document's columns in the order the table was created from that enum.
                int i = 0;

                result.DocumentId = r.GetInt64(i++);
                result.FolderId = r.GetInt64(i++);
                result.FileLeafName = r.GetString(i++);
                result.Name = r.GetString(i++);
                result.FileExtension = r.GetString(i++);
                // FileAttributes is read with GetInt32 to match its Int32 type; the other numeric
                // columns here are read as 64-bit.
                result.FileAttributes = r.GetInt32(i++);
                result.FileSize = r.GetInt64(i++);
                result.Created = r.GetInt64(i++);
                result.Modified = r.GetInt64(i++);
                // HasAnnotation and TotalPages accept NULL. For NULL the field stays unset and i
                // is still advanced, so later positions stay aligned.
                if (!r.IsDBNull(i))
                {
                    result.HasAnnotation = r.GetBoolean(i++);
                }
                else { i++; }
                if (!r.IsDBNull(i))
                {
                    result.TotalPages = r.GetInt64(i++);
                }
                else { i++; }
                // The folder path is the last selected column, after all fourteen Document
                // columns, so FieldCount - 1 is 14. ExtendedInfoState and the two S_ columns are
                // not read.
                result.EncodedAbsLocation = r.GetString(r.FieldCount - 1);
            }

            return result;
        }
        //////////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// SQL文
        /// </summary>
        private static readonly string COMMAND =
            DaoUtility.WHERE(DaoUtility.FROM(DaoUtility.SELECT(new StringBuilder()).Append(" d.*")
            .Append(",f.").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation))
            .Append(TABLE_NAME).Append(" d ,")
            .Append(CDtCreateFolderTable.TABLE_NAME).Append(" f ")
            )
            .Append(" d.").Append(CDtCreateDocTable.Columns.FolderId)
            .Append("=f.").Append(CDtCreateFolderTable.Columns.FolderId)
            .Append(" AND ")
            .Append(" f.").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation)
            .Append("= @").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation)
            .Append(" AND ")
            .Append(" d.").Append(CDtCreateDocTable.Columns.FileLeafName)
            .Append("= @").Append(CDtCreateDocTable.Columns.FileLeafName)
            .ToString();
        //////////////////////////////////////////////////////////////////////////////////////////////////////////
        #region Static Fields
        /// <summary>
        /// ドキュメントの型
        /// </summary>
        private static readonly System.Data.DbType[] DT = CDtCreateDocTable.COLUMNES_TYPE;
        /// <summary>
        /// フォルダの型
        /// </summary>
        private static readonly System.Data.DbType[] FT = CDtCreateFolderTable.COLUMNES_TYPE;
        #endregion
        #endregion
    }

    //////////////////////////////////////////////////////////////////////////////////////////////////////////////
    //////////////////////////////////////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// 冊子ドキュメントを取得(パスで検索)
    /// </summary>
    public class CDtSelectCompDoc :
                 CDtDaoCommandQuery<CDtSelectCompDoc.Param, CDtDbmItemInfo>
    {
        #region NestedType
        /// <summary>
        /// 検索ための値
        /// </summary>
        public class Param
        {
            /// <summary>
            /// This is the folder path, matched against Folder.EncodedAbsLocation.
            /// </summary>
            public string Path { get; set; }
            /// <summary>
            /// This is the leaf name, matched against Document.FileLeafName.
            /// </summary>
            public string Name { get; set; }
        }
        #endregion
        #region Definions
        /// <summary>
        /// Table名
        /// </summary>
        private const string TABLE_NAME = CDtCreateDocTable.TABLE_NAME;
        #endregion
        #region Constructor
        /// <summary>
        /// Construct
        /// </summary>
        public CDtSelectCompDoc()
            : base(false)
        {
        }
        #endregion

        #region Define DbCommand
        //////////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// CommandText
        /// </summary>
        public override string CommandText { get { return COMMAND; } }
        //////////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// NewParameters
        /// </summary>
        /// <returns></returns>
        protected override Param NewParameters()
        {
            // Returns an empty Param whose Path and Name start as null.
            return new CDtSelectCompDoc.Param();
        }
        //////////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// InternalCreateParameters
        /// </summary>
        protected override void CreateParameters()
        {
            // These are the same two parameters, in the same order, as in CDtSelectDoc: folder
            // path first, leaf name second.
            ParameterAdd("@" + CDtCreateFolderTable.Columns.EncodedAbsLocation, FT[3]);
            ParameterAdd("@" + CDtCreateDocTable.Columns.FileLeafName, DT[2]);
        }
        //////////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// SetDbParameters
        /// </summary>
        /// <param name="dbParameters"></param>
        /// <param name="parameters"></param>
        protected override void SetDbParameters(DbParameterCollection dbParameters, CDtSelectCompDoc.Param parameters)
        {
            // A null collection or Param raises ArgumentNullException before any value is set.
            if (dbParameters == null) { throw new ArgumentNullException("dbParameters"); }
            if (parameters == null) { throw new ArgumentNullException("parameters"); }

            // Values are placed by position: Path fills @EncodedAbsLocation and Name fills
            // @FileLeafName.
            dbParameters[0].Value = parameters.Path;
            dbParameters[1].Value = parameters.Name;
        }
        //////////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Read
        /// </summary>
        /// <param name="r"></param>
        /// <returns></returns>
        protected override CDtDbmItemInfo Read(DbDataReader r)
        {
            if (r == null) { throw new ArgumentNullException("r"); }

            // As in CDtSelectDoc, an item is returned even without a match, with FileSize and
            // Modified at their defaults.
            CDtDbmItemInfo result = new CDtDbmItemInfo();
            // The statement joins Document d to Folder f on FolderId and filters by
            // f.EncodedAbsLocation and d.FileLeafName, joined with AND. It selects d.FileSize then
            // d.Modified, and only the first row is read.
            if (r.Read())
            {
                // Position 0 is d.FileSize and position 1 is d.Modified, in SELECT-list order;
                // every other field of the item stays unset.
                result.FileSize = r.GetInt64(0);
                result.Modified = r.GetInt64(1);
            }

            return result;
        }
        //////////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// SQL文
        /// </summary>
        private static readonly string COMMAND =
            DaoUtility.AND(DaoUtility.AND(DaoUtility.WHERE(DaoUtility.FROM(DaoUtility.SELECT(new StringBuilder()).Append(" d.").Append(CDtCreateDocTable.Columns.FileSize)
            .Append(",d.").Append(CDtCreateDocTable.Columns.Modified))
            .Append(TABLE_NAME).Append(" d ,")
            .Append(CDtCreateFolderTable.TABLE_NAME).Append(" f ")
            )
            .Append(" d.").Append(CDtCreateDocTable.Columns.FolderId)
            .Append("=f.").Append(CDtCreateFolderTable.Columns.FolderId)
            )
            .Append("f.").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation)
            .Append("=@").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation)
            )
            .Append("d.").Append(CDtCreateDocTable.Columns.FileLeafName)
            .Append("=@").Append(CDtCreateDocTable.Columns.FileLeafName)
            .ToString();
        //////////////////////////////////////////////////////////////////////////////////////////////////////////
        #region Static Fields
        /// <summary>
        /// ドキュメントの型
        /// </summary>
        private static readonly System.Data.DbType[] DT = CDtCreateDocTable.COLUMNES_TYPE;
        /// <summary>
        /// フォルダの型
        /// </summary>
        private static readonly System.Data.DbType[] FT = CDtCreateFolderTable.COLUMNES_TYPE;
        #endregion
        #endregion
    }
}
