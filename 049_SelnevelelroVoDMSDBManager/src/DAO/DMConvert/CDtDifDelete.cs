/*
 * Removes from the live tables everything that no longer appears in the TempFolder/TempDocument
 * snapshot. This covers Folder and Document, plus the Annotation, Thumbnail and UserIndex rows
 * keyed by document id. It runs as one command text of nine DELETE statements, built once from two
 * subqueries, delDoc and delDoc2.
 */
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;

namespace Selnevel.elroVo.DMS.DBManager.DAO.DMConvert
{
    /// <summary>
    /// ドキュメント差分更新削除
    /// </summary>
    public class CDtDifDelete : CDtDaoCommandNonQuery
    {
        #region Constructor
        /// <summary>
        /// ドキュメント差分更新削除クラスのインスタンスを初期化します。
        /// </summary>
        public CDtDifDelete()
            : base(false)
        {
        }
        #endregion

        #region Property
        /// <summary>
        /// SQL文を返します
        /// </summary>
        public override string CommandText
        {
            get { return COMMAND; }
        }
        #endregion

        #region Private Method

        /// <summary>
        /// Subquery listing the DocumentIds whose pair of folder EncodedAbsLocation and
        /// FileLeafName exists in Folder/Document but not in TempFolder/TempDocument. It takes
        /// EXCEPT on the pairs, then joins back to Folder and Document to recover the ids. For
        /// example, a document "a.pdf" in folder location L is selected when there is no
        /// TempDocument "a.pdf" under a TempFolder with location L.
        /// </summary>
        private static readonly System.Text.StringBuilder delDoc =
            DaoUtility.AND(
            DaoUtility.AND(
            DaoUtility.WHERE(
            DaoUtility.WHERE(
            DaoUtility.FROM(
            DaoUtility.SELECT(
            DaoUtility.EXCEPT(
            DaoUtility.WHERE(
            DaoUtility.FROM(
            DaoUtility.SELECT(
            DaoUtility.FROM(
            DaoUtility.SELECT(new System.Text.StringBuilder())
                .Append("d.").Append(CDtCreateDocTable.Columns.DocumentId)).Append("Folder").Append(" f,")
                .Append("Document").Append(" d,")
                .Append("(")).Append(" f.").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation)
                .Append(",d.").Append(CDtCreateFolderTable.Columns.FileLeafName)).Append("Folder").Append(" f,")
                .Append("Document").Append(" d")).Append(" f.").Append(CDtCreateFolderTable.Columns.FolderId)
                .Append("=d.").Append(CDtCreateDocTable.Columns.FolderId))).Append(" f.").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation)
                .Append(",d.").Append(CDtCreateFolderTable.Columns.FileLeafName)).Append("TempFolder").Append(" f,")
                .Append("TempDocument").Append(" d")).Append(" f.").Append(CDtCreateFolderTable.Columns.FolderId)
                .Append("=d.").Append(CDtCreateDocTable.Columns.FolderId)
                .Append(") t ")).Append(" f.").Append(CDtCreateFolderTable.Columns.FolderId).Append("=d.").Append(CDtCreateDocTable.Columns.FolderId))
                .Append(" f.").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation).Append("=t.").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation))
                .Append(" d.").Append(CDtCreateDocTable.Columns.FileLeafName).Append("=t.").Append(CDtCreateDocTable.Columns.FileLeafName);

        /// <summary>
        /// Subquery listing the DocumentIds whose FolderId has no Folder row, found with a LEFT
        /// OUTER JOIN and an IS NULL test on the folder side.
        /// </summary>
        private static readonly System.Text.StringBuilder delDoc2 =
            DaoUtility.IS_NULL(
            DaoUtility.WHERE(
            DaoUtility.ON(
            DaoUtility.JOIN(
            DaoUtility.OUTER(
            DaoUtility.LEFT(
            DaoUtility.FROM(
            DaoUtility.SELECT(new System.Text.StringBuilder())
                .Append(CDtCreateDocTable.Columns.DocumentId)).Append("Document").Append(" d")))).Append("Folder").Append(" f"))
                .Append(" f.").Append(CDtCreateFolderTable.Columns.FolderId).Append("=d.").Append(CDtCreateDocTable.Columns.FolderId))
                .Append(" f.").Append(CDtCreateFolderTable.Columns.FolderId));
        /// <summary>
        /// Reading outward, the statements run in this order. First, Annotation, Thumbnail and
        /// UserIndex rows are deleted, then Document rows, each by DocumentId IN (delDoc). Next,
        /// Folder rows whose EncodedAbsLocation is in Folder but not in TempFolder are deleted.
        /// Last come the same four deletes by DocumentId IN (delDoc2). Each statement re-runs its
        /// subquery against the current Document table, so the child tables must be cleared before
        /// Document, or delDoc would already find nothing for them. The second pass picks up
        /// documents left without a folder by the Folder delete.
        /// </summary>
        private static readonly string COMMAND =
            DaoUtility.IN(
            DaoUtility.WHERE(
            DaoUtility.DELETE(
            DaoUtility.IN(
            DaoUtility.WHERE(
            DaoUtility.DELETE(
            DaoUtility.IN(
            DaoUtility.WHERE(
            DaoUtility.DELETE(
            DaoUtility.IN(
            DaoUtility.WHERE(
            DaoUtility.DELETE(
            DaoUtility.WHERE(
            DaoUtility.FROM(
            DaoUtility.SELECT(
            DaoUtility.EXCEPT(
            DaoUtility.FROM(
            DaoUtility.SELECT(
            DaoUtility.FROM(
            DaoUtility.SELECT(
            DaoUtility.IN(
            DaoUtility.WHERE(
            DaoUtility.DELETE(
            DaoUtility.IN(
            DaoUtility.WHERE(
            DaoUtility.DELETE(
            DaoUtility.IN(
            DaoUtility.WHERE(
            DaoUtility.DELETE(
            DaoUtility.IN(
            DaoUtility.WHERE(
            DaoUtility.DELETE(
            DaoUtility.IN(
            DaoUtility.WHERE(
            DaoUtility.DELETE(new System.Text.StringBuilder(), "Annotation")).Append(CDtCreateDocTable.Columns.DocumentId))
                .Append("(").Append(delDoc).Append(");")
                , "Thumbnail")).Append(CDtCreateDocTable.Columns.DocumentId))
                .Append("(").Append(delDoc).Append(");")
                , "UserIndex")).Append(CDtCreateDocTable.Columns.DocumentId))
                .Append("(").Append(delDoc).Append(");")
                , "Document")).Append(CDtCreateDocTable.Columns.DocumentId))
                .Append("(").Append(delDoc).Append(");")
                , "Folder")).Append(CDtCreateFolderTable.Columns.FolderId)).Append("("))
                .Append("f.").Append(CDtCreateFolderTable.Columns.FolderId)).Append("Folder").Append(" f,")
                .Append("(")).Append(CDtCreateFolderTable.Columns.EncodedAbsLocation)).Append("Folder")))
                .Append(CDtCreateFolderTable.Columns.EncodedAbsLocation)).Append("TempFolder").Append(") t"))
                .Append(" f.").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation).Append("=t.").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation).Append(");")
                , "Annotation")).Append(CDtCreateDocTable.Columns.DocumentId))
                .Append("(").Append(delDoc2).Append(");")
                , "Thumbnail")).Append(CDtCreateDocTable.Columns.DocumentId))
                .Append("(").Append(delDoc2).Append(");")
                , "UserIndex")).Append(CDtCreateDocTable.Columns.DocumentId))
                .Append("(").Append(delDoc2).Append(");")
                , "Document")).Append(CDtCreateDocTable.Columns.DocumentId))
                .Append("(").Append(delDoc2).Append(");")
                .ToString();
        #endregion
    }
}
