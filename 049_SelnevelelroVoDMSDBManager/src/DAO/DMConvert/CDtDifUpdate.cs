/*
 * Copies changed metadata from the TempFolder/TempDocument snapshot into the live Folder and
 * Document tables, using two REPLACE statements in one command. Folders are matched by
 * EncodedAbsLocation, and documents also by FileLeafName. Only rows where one of the compared
 * values differs are rewritten.
 */
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;

namespace Selnevel.elroVo.DMS.DBManager.DAO.DMConvert
{
    /// <summary>
    /// ドキュメント差分更新
    /// </summary>
    public class CDtDifUpdate : CDtDaoCommandNonQuery
    {
        #region Constructor
        /// <summary>
        /// ドキュメント差分更新クラスのインスタンスを初期化します。
        /// </summary>
        public CDtDifUpdate()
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
        /// Column-name lists used for the REPLACE column lists; they are paired by position with
        /// the select lists built below.
        /// </summary>
        private static readonly string[] D = CDtCreateDocTable.COLUMNES;
        private static readonly string[] F = CDtCreateFolderTable.COLUMNES;
        /// <summary>
        /// The first statement replaces into Folder's full column list, taking f.FolderId followed
        /// by t's columns from index 1, where locations match and FileAttributes, Created or
        /// Modified differ. The second replaces into Document's full column list, taking
        /// d.DocumentId and d.FolderId followed by td's columns from index 2, where folder
        /// locations and leaf names match and FileAttributes, Created, Modified or FileSize differ.
        /// Keeping the live ids means rewritten rows keep the ids other tables refer to; this holds
        /// only while the first one (F) or two (D) entries are those id columns. For example, a
        /// document whose FileSize changed from 100 to 120 is rewritten with the temp values under
        /// its old DocumentId.
        /// </summary>
        private static readonly string COMMAND =
            DaoUtility.OR(
            DaoUtility.OR(
            DaoUtility.OR(
            DaoUtility.AND(
            DaoUtility.AND(
            DaoUtility.AND(
            DaoUtility.AND(
            DaoUtility.WHERE(
            DaoUtility.FROM(
            DaoUtility.AppendCols(
            DaoUtility.SELECT(
            DaoUtility.AppendCols(
            DaoUtility.REPLACE(
            DaoUtility.OR(
            DaoUtility.OR(
            DaoUtility.AND(
            DaoUtility.WHERE(
            DaoUtility.FROM(
            DaoUtility.AppendCols(
            DaoUtility.SELECT(
            DaoUtility.AppendCols(
            DaoUtility.REPLACE(new System.Text.StringBuilder())
                .Append("Folder").Append("(")
                , F, 0).Append(")"))
                .Append("f.").Append(CDtCreateFolderTable.Columns.FolderId).Append(",")
                , "t.", F, 1))
                .Append("Folder").Append(" f,")
                .Append("TempFolder").Append(" t"))
            .Append(" f.").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation).Append("=t.").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation))
            .Append("(")
            .Append("  f.").Append(CDtCreateDocTable.Columns.FileAttributes).Append("!=t.").Append(CDtCreateDocTable.Columns.FileAttributes))
            .Append("  f.").Append(CDtCreateFolderTable.Columns.Created).Append("!=t.").Append(CDtCreateFolderTable.Columns.Created))
            .Append("  f.").Append(CDtCreateFolderTable.Columns.Modified).Append("!=t.").Append(CDtCreateFolderTable.Columns.Modified)
            .Append(")")
            .Append(";"))
            .Append("Document").Append("(")
            , D, 0).Append(")"))
            .Append("d.").Append(CDtCreateDocTable.Columns.DocumentId).Append(",")
            .Append("d.").Append(CDtCreateDocTable.Columns.FolderId).Append(",")
            , " td.", D, 2))
            .Append("Folder").Append(" f,")
            .Append("Document").Append(" d,")
            .Append("TempFolder").Append(" tf,")
            .Append("TempDocument").Append(" td"))
                .Append(" f.").Append(CDtCreateFolderTable.Columns.FolderId).Append("=d.").Append(CDtCreateDocTable.Columns.FolderId))
                .Append(" tf.").Append(CDtCreateFolderTable.Columns.FolderId).Append("=td.").Append(CDtCreateDocTable.Columns.FolderId))
                .Append("  f.").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation).Append("=tf.").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation))
                .Append("  d.").Append(CDtCreateDocTable.Columns.FileLeafName).Append("=td.").Append(CDtCreateDocTable.Columns.FileLeafName))
                .Append("(")
                .Append("   d.").Append(CDtCreateDocTable.Columns.FileAttributes).Append("!=td.").Append(CDtCreateDocTable.Columns.FileAttributes))
                .Append("   d.").Append(CDtCreateDocTable.Columns.Created).Append("!=td.").Append(CDtCreateDocTable.Columns.Created))
                .Append("   d.").Append(CDtCreateDocTable.Columns.Modified).Append("!=td.").Append(CDtCreateDocTable.Columns.Modified))
                .Append("   d.").Append(CDtCreateDocTable.Columns.FileSize).Append("!=td.").Append(CDtCreateDocTable.Columns.FileSize)
                .Append(")")
                .Append(";")
                .ToString();
        #endregion

    }
}
