/*
 * Builds and runs the document search query. createSQL gets the outer condition from
 * CDtQueryCreater, then assembles a derived table from union branches chosen by the search item
 * type. The branches cover plain document rows, annotation rows joined to documents, user index
 * rows joined to documents, and folder rows. Every branch has the same column list so the UNION
 * lines up. The outer DISTINCT select keeps only document and folder columns, collapsing the extra
 * rows a document gets from its annotations or user indexes. The folder-location parameters come
 * from the request path, and rows are mapped through CDtSimpleSearch.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Text;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;
using Selnevel.elroVo.DMS.Utility;

namespace Selnevel.elroVo.DMS.DBManager.DAO.DMConvert.ProtocolHandler
{
    /// <summary>
    /// Query command yielding simple-search rows; the SQL is fixed at construction and only the two
    /// folder-location parameters change per run.
    /// </summary>
    public class CDtSearchSelectDoc : CDtDaoCommandQuery<CDtSearchSelectDoc.Param, IList<CDtSimpleSearch.OutParam>>
    {
        private static CIwLogger s_logger = CIwLogManager.GetLogger("DMS.DBM");

        /// <summary>
        /// Outer select: DISTINCT over the document columns plus folder location and color, drawn
        /// from the parenthesized union that follows.
        /// </summary>
        private static readonly StringBuilder SearchDocumentMainSelect =
        DaoUtility.FROM(
            DaoUtility.AppendCols(
                    DaoUtility.DISTINCT(
                        DaoUtility.SELECT(new StringBuilder())
                    )
                    , CDtCreateDocTable.COLUMNES
                    , 0
                )
            .Append(",").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation)
            .Append(",").Append(CDtCreateFolderTable.Columns.FolderColor)
        );

        private static readonly StringBuilder SearchDocumentJoin =
        DaoUtility.AND(
            DaoUtility.AND(
                DaoUtility.NOT_IN(
                    DaoUtility.AND(
                        DaoUtility.AND(
                            DaoUtility.AND(
                                DaoUtility.AND(
                                    DaoUtility.LIKE(
                                        DaoUtility.OR(
                                            DaoUtility.AND(
                                                DaoUtility.ON(
                                                    DaoUtility.JOIN(
                                                        DaoUtility.INNER(
                                                            DaoUtility.FROM(
                                                                new StringBuilder()
                                                            ).Append("Document").Append(" d ")
                                                        )
                                                    )
                                                    .Append("Folder").Append(" f ")
                                                ).Append(" d.").Append(CDtCreateDocTable.Columns.FolderId)
                                                .Append("=f.").Append(CDtCreateFolderTable.Columns.FolderId)
                                            )
                                            .Append("( ")
                                            .Append("f.").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation)
                                            .Append("=@").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation)
                                        )
                                        .Append("f.").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation)
                                    )
                                    .Append("@LIKE_").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation)
                                    .Append(CDtQueryCreater.ESCAPE_QUERY)
                                    .Append(" )")
                                ).Append(" d. ").Append(CDtCreateDocTable.Columns.FileAttributes)
                                .Append(" &  ").Append((int)(FileAttributes.Hidden)).Append(" = 0 ")
                            ).Append(" d. ").Append(CDtCreateDocTable.Columns.FileAttributes)
                            .Append(" &  ").Append((int)(FileAttributes.ReparsePoint)).Append(" = 0 ")
                        ).Append(" d. ").Append(CDtCreateDocTable.Columns.FileLeafName).Append(" COLLATE NOCASE ")
                        .Append(" != 'Thumbs.db' ")
                    ).Append("d.").Append(CDtCreateDocTable.Columns.FileExtension).Append(" COLLATE NOCASE ")
                )
                .Append("(").Append("'tmp','~lock','iwaefo','iwr','iwu','iwn','iwx'").Append(")")
            )
            .Append("( ")
            .Append("  d.").Append(CDtCreateDocTable.Columns.ExtendedInfoState)
            .Append(" != ").Append((int)CDtCreateDocTable.ExtInfoType.NOLOADED)
        )
        .Append("  d.").Append(CDtCreateDocTable.Columns.ExtendedInfoState)
        .Append(" != ").Append((int)CDtCreateDocTable.ExtInfoType.ONLYIMGLOADED)
        .Append(" ) ");

        /// <summary>
        /// Plain document branch. The folder color and the Key, Type, Value and S_Value columns are
        /// null so its column list matches the other branches in the UNION.
        /// </summary>
        private static readonly StringBuilder SearchDocumentQuery =
        DaoUtility.AppendCols(DaoUtility.SELECT(new StringBuilder()), "d.", CDtCreateDocTable.COLUMNES, 0)
            .Append(",f.").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation)
            .Append(",null as ").Append(CDtCreateFolderTable.Columns.FolderColor)
            .Append(",null as ").Append(CDtCreateUserIndexTable.Columns.Key)
            .Append(",null as ").Append(CDtCreateUserIndexTable.Columns.Type)
            .Append(",null as ").Append(CDtCreateUserIndexTable.Columns.Value)
            .Append(",null as ").Append(CDtCreateUserIndexTable.Columns.S_Value)
        .Append(SearchDocumentJoin)
        ;

        /// <summary>
        /// Key is the literal annotation key so that AnnotationWhere fragments
        /// (Key='Selnevel.elroVo.Annotation' AND ...) match these rows. Annotation and S_Annotation
        /// fill Value and S_Value.
        /// </summary>
        private static readonly StringBuilder SearchAnnotationQuery =
        DaoUtility.ON(
        DaoUtility.JOIN(
        DaoUtility.INNER(DaoUtility.AppendCols(DaoUtility.SELECT(new StringBuilder()), "d.", CDtCreateDocTable.COLUMNES, 0)
            .Append(",f.").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation)
            .Append(",null as ").Append(CDtCreateFolderTable.Columns.FolderColor)
            .Append(",").Append("'" + "Selnevel.elroVo.Annotation" + "'").Append(" as ").Append(CDtCreateUserIndexTable.Columns.Key)
            .Append(",null as ").Append(CDtCreateUserIndexTable.Columns.Type)
            .Append(",a.").Append(CDtCreateAnnotationTable.Columns.Annotation).Append(" as ").Append(CDtCreateUserIndexTable.Columns.Value)
            .Append(",a.").Append(CDtCreateAnnotationTable.Columns.S_Annotation).Append(" as ").Append(CDtCreateUserIndexTable.Columns.S_Value)
        .Append(SearchDocumentJoin)))
        .Append("Annotation").Append(" a ")
        ).Append(" d.").Append(CDtCreateDocTable.Columns.DocumentId)
        .Append("=a.").Append(CDtCreateAnnotationTable.Columns.DocumentId);

        /// <summary>
        /// User index branch: one row per UserIndex entry of each matching document, exposing Key,
        /// Type, Value and S_Value so UserIndexWhere fragments can filter them.
        /// </summary>
        private static readonly StringBuilder SearchUserIndexQuery =
        DaoUtility.ON(
        DaoUtility.JOIN(
        DaoUtility.INNER(DaoUtility.AppendCols(DaoUtility.SELECT(new StringBuilder()), "d.", CDtCreateDocTable.COLUMNES, 0)
            .Append(",f.").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation)
            .Append(",null as ").Append(CDtCreateFolderTable.Columns.FolderColor)
            .Append(",u.").Append(CDtCreateUserIndexTable.Columns.Key)
            .Append(",u.").Append(CDtCreateUserIndexTable.Columns.Type)
            .Append(",u.").Append(CDtCreateUserIndexTable.Columns.Value)
            .Append(",u.").Append(CDtCreateUserIndexTable.Columns.S_Value)
        .Append(SearchDocumentJoin)))
        .Append("UserIndex").Append(" u ")
        ).Append(" d.").Append(CDtCreateDocTable.Columns.DocumentId)
        .Append("=u.").Append(CDtCreateUserIndexTable.Columns.DocumentId);

        /// <summary>
        /// Folder branch: folders matching the LIKE location, minus hidden and reparse-point ones,
        /// shaped like a document row with DocumentId -1, null document-only columns and
        /// ExtendedInfoState LOADED. Only the LIKE pattern is tested, so it returns folders below
        /// the searched path, not the searched folder itself.
        /// </summary>
        private static readonly StringBuilder SearchFolderQuery =
        DaoUtility.AND(
            DaoUtility.AND(
                DaoUtility.LIKE(
                    DaoUtility.WHERE(
                        DaoUtility.FROM(
                            DaoUtility.SELECT(new StringBuilder())
                            .Append(-1L).Append(" as ").Append(CDtCreateDocTable.Columns.DocumentId)
                            .Append(",f.").Append(CDtCreateFolderTable.Columns.FolderId).Append(",f.").Append(CDtCreateFolderTable.Columns.FileLeafName)
                            .Append(",f.").Append(CDtCreateFolderTable.Columns.Name)
                            .Append(", null as ").Append(CDtCreateDocTable.Columns.FileExtension)
                            .Append(",f.").Append(CDtCreateFolderTable.Columns.FileAttributes)
                            .Append(", null as ").Append(CDtCreateDocTable.Columns.FileSize)
                            .Append(",f.").Append(CDtCreateFolderTable.Columns.Created)
                            .Append(",f.").Append(CDtCreateFolderTable.Columns.Modified)
                            .Append(", null as ").Append(CDtCreateDocTable.Columns.HasAnnotation)
                            .Append(", null as ").Append(CDtCreateDocTable.Columns.TotalPages)
                            .Append(", null as ").Append(CDtCreateDocTable.Columns.HasMemo)
                            .Append(", null as ").Append(CDtCreateDocTable.Columns.Memo)
                            .Append(", null as ").Append(CDtCreateDocTable.Columns.MemoColor)
                            .Append(", null as ").Append(CDtCreateDocTable.Columns.ConvertCategory1)
                            .Append(", null as ").Append(CDtCreateDocTable.Columns.ConvertCategory2)
                            .Append(", null as ").Append(CDtCreateDocTable.Columns.ConvertCategory3)
                            .Append(", null as ").Append(CDtCreateDocTable.Columns.ConvertTag)
                            .Append(", null as ").Append(CDtCreateDocTable.Columns.ConvertAuthor)
                            .Append(", null as ").Append(CDtCreateDocTable.Columns.ConvertComment)
                            .Append(",").Append((long)CDtCreateDocTable.ExtInfoType.LOADED).Append(" as ").Append(CDtCreateDocTable.Columns.ExtendedInfoState)
                            .Append(",f.").Append(CDtCreateFolderTable.Columns.S_FileLeafName)
                            .Append(", null as ").Append(CDtCreateDocTable.Columns.S_FileExtension)
                            .Append(", null as ").Append(CDtCreateDocTable.Columns.S_Memo)
                            .Append(", null as ").Append(CDtCreateDocTable.Columns.S_ConvertCategory1)
                            .Append(", null as ").Append(CDtCreateDocTable.Columns.S_ConvertCategory2)
                            .Append(", null as ").Append(CDtCreateDocTable.Columns.S_ConvertCategory3)
                            .Append(", null as ").Append(CDtCreateDocTable.Columns.S_ConvertTag)
                            .Append(", null as ").Append(CDtCreateDocTable.Columns.S_ConvertAuthor)
                            .Append(", null as ").Append(CDtCreateDocTable.Columns.S_ConvertComment)
                            .Append(",f.").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation)
                            .Append(",f.").Append(CDtCreateFolderTable.Columns.FolderColor)
                            .Append(",null as ").Append(CDtCreateUserIndexTable.Columns.Key)
                            .Append(",null as ").Append(CDtCreateUserIndexTable.Columns.Type)
                            .Append(",null as ").Append(CDtCreateUserIndexTable.Columns.Value)
                            .Append(",null as ").Append(CDtCreateUserIndexTable.Columns.S_Value)
                            )
                        .Append("Folder").Append(" f ")
                    )
                    .Append("f.").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation)
                )
                .Append("@LIKE_").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation)
                .Append(CDtQueryCreater.ESCAPE_QUERY)
            ).Append(" f. ").Append(CDtCreateFolderTable.Columns.FileAttributes)
            .Append(" &  ").Append((int)(FileAttributes.Hidden)).Append(" = 0 ")
        )
        .Append(" f. ").Append(CDtCreateFolderTable.Columns.FileAttributes).Append(" &  ").Append((int)(FileAttributes.ReparsePoint)).Append(" = 0 ")
        ;

        /// <summary>
        /// The whole SQL text is built once here from the condition; the path only arrives later
        /// through the parameters.
        /// </summary>
        public CDtSearchSelectDoc(CDtSearchCondition i_searchCondition)
            : base(false, createSQL(i_searchCondition))
        {
        }

        /// <summary>
        /// Returns empty because the query text is handed to the base constructor instead.
        /// </summary>
        public override string CommandText { get { return string.Empty; } }

        /// <summary>
        ///  SQLを組み立てる
        /// </summary>
        /// <param name="i_searchCondition"></param>
        /// <returns></returns>
        private static string createSQL(CDtSearchCondition i_searchCondition)
        {
            // A fresh creater is made per query. CreateWhere must run before AnnotationWhere and
            // UserIndexWhere are read, since their fragments are collected while the condition is
            // walked.
            var creater = new CDtQueryCreater();
            var where = creater.CreateWhere(i_searchCondition);
            StringBuilder query = new StringBuilder();

            // The branches go inside parentheses as a derived table for the outer DISTINCT select.
            query.Append(SearchDocumentMainSelect).Append("(");
            switch (i_searchCondition.SearchItemType)
            {
                case DtSearchItemTypeValue.NONE:
                case DtSearchItemTypeValue.ALL:
                case DtSearchItemTypeValue.DOCUMENT:
                    // Annotation and user index branches are added only when the condition held
                    // such items. Each is appended after a UNION with AND (fragments), so only its
                    // rows whose Key/Value satisfy one of the OR-joined fragments are added.
                    string annotationWhere = creater.AnnotationWhere;
                    string userIndexWhere = creater.UserIndexWhere;
                    query.Append(SearchDocumentQuery);

                    if (!string.IsNullOrWhiteSpace(annotationWhere))
                    {
                        DaoUtility.AND(DaoUtility.UNION(query).Append(SearchAnnotationQuery)).Append("(").Append(annotationWhere).Append(")");
                    }
                    if (!string.IsNullOrWhiteSpace(userIndexWhere))
                    {
                        DaoUtility.AND(DaoUtility.UNION(query).Append(SearchUserIndexQuery)).Append("(").Append(userIndexWhere).Append(")");
                    }
                    break;
            }

            // For NONE and ALL, a UNION joins the document branches to the folder branch. DOCUMENT
            // ends after its own branches, and FOLDER has nothing before the folder branch, so
            // neither needs one.
            switch (i_searchCondition.SearchItemType)
            {
                case DtSearchItemTypeValue.NONE:
                case DtSearchItemTypeValue.ALL:
                    DaoUtility.UNION(query);
                    break;
                case DtSearchItemTypeValue.DOCUMENT:
                    break;
            }
            switch (i_searchCondition.SearchItemType)
            {
                case DtSearchItemTypeValue.NONE:
                case DtSearchItemTypeValue.ALL:
                case DtSearchItemTypeValue.FOLDER:
                    query.Append(SearchFolderQuery);
                    break;
            }
            // Closes the derived table. The CreateWhere condition then filters the union's rows by
            // their column names, such as the S_ columns and DocumentId.
            query.Append(" ) ");

            // An empty condition leaves the union filtered only by the fixed location and
            // attribute tests.
            if (!string.IsNullOrEmpty(where))
            {
                DaoUtility.WHERE(query).Append(where);
            }

            return query.ToString();
        }

        protected override CDtSearchSelectDoc.Param NewParameters()
        {
            return new CDtSearchSelectDoc.Param();
        }

        /// <summary>
        /// Order matters: SetDbParameters fills these by index, 0 for the exact folder location and
        /// 1 for the LIKE pattern.
        /// </summary>
        protected override void CreateParameters()
        {
            ParameterAdd("@" + CDtCreateFolderTable.Columns.EncodedAbsLocation, System.Data.DbType.String);
            ParameterAdd("@" + "LIKE_" + CDtCreateFolderTable.Columns.EncodedAbsLocation, System.Data.DbType.String);
        }

        protected override void SetDbParameters(DbParameterCollection dbParameters, CDtSearchSelectDoc.Param parameters)
        {
            // No values are set when either the parameter collection or the request is null.
            if (dbParameters == null)
            {
                return;
            }
            if (parameters == null)
            {
                return;
            }

            // Maps the cabinet id carried in the request to a local path.
            var path = CDtCommonFunctions.ConvertFromCabinetIdToLocalPath(parameters.Path);
            string pathToReplaceMarkOfEscape = new string(new char[]{Path.VolumeSeparatorChar, Path.DirectorySeparatorChar});

            // A path ending in volume separator plus directory separator, such as C:\ on Windows,
            // loses its trailing separator and becomes C:, so the \% appended below does not
            // double it.
            if (path != null && path.EndsWith(pathToReplaceMarkOfEscape, StringComparison.CurrentCulture))
            {
                path = path.Remove(path.Length - 1);
            }

            // The exact location is compared as-is, without LIKE escaping.
            dbParameters[0].Value = path;
            // The LIKE pattern escapes the path's '@', '%' and '_' and then adds \% to match
            // anything below the folder: D:\a_b gives D:\a@_b\%.
            var pathLIKE = CDtQueryCreater.EscapeValueLIKE(path);

            dbParameters[1].Value = pathLIKE + "\\%";
        }

        /// <summary>
        /// Logs start and end around CDtSimpleSearch.Read, which maps the rows with the request's
        /// property definition. The finally writes the end entry even when reading throws.
        /// </summary>
        protected override IList<CDtSimpleSearch.OutParam> Read(DbDataReader r)
        {
            s_logger.LogComment(2u, "CDtSearchSelectDoc: Start Read");
            try
            {
                return CDtSimpleSearch.Read(r, Parameters.ItemPropertyDefinition);
            }
            finally
            {
                s_logger.LogComment(2u, "CDtSearchSelectDoc: End Read");
            }
        }

        /// <summary>
        /// Request values: ItemPropertyDefinition drives row mapping in Read, and Path sets the two
        /// folder-location parameters.
        /// </summary>
        public class Param
        {
            public IList<CDtItemProperty> RequestingProperties { get; set; }
            public CDtCabinetItemPropertyDefinition ItemPropertyDefinition { get; set; }
            public string Path { get; set; }
        }
    }
}
