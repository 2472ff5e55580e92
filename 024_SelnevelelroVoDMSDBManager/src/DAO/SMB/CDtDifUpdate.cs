/*
 * Holds two commands for syncing the temp crawl snapshot into the live tables. CDtDifUpdate
 * rewrites Folder rows whose encoded absolute location matches a TempFolder row but whose
 * attributes, created or modified time, or crawl state differ. It then rewrites Document rows
 * matched by folder location and leaf name whose attributes, times or size differ. Both statements
 * keep the ids of the live rows, so Document.FolderId still points at the same Folder row
 * afterwards. CDtDeleteTemp empties TempDocument and TempFolder.
 */
using System.Text;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.DBManager.DAO;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;

namespace Selnevel.elroVo.DMS.DBManager.DAO.SMB
{

    /// <summary>
    /// 一時テーブルで変更のあったデータをFolder・Documentテーブルに反映。
    /// </summary>
    public class CDtDifUpdate : CDtDaoCommandNonQuery
    {

        #region 実装

        public CDtDifUpdate()
            : base(false)
        {
        }

        /// <summary>
        /// コマンド。
        /// </summary>
        public override string CommandText { get { return COMMAND; } }

        #endregion
        #region 内部実装

        /// <summary>
        /// Document statement: joins live Folder to Document and TempFolder to TempDocument by
        /// their own folder ids, then pairs the two sides on folder location plus leaf name. It
        /// takes DocumentId and FolderId from the live row d and every column from index 2 on from
        /// td. Documents with no live counterpart, or with all four compared columns equal, are not
        /// touched. Example: a file whose size grew from 10 to 20 is rewritten with size 20 under
        /// its old DocumentId.
        /// </summary>
        private static readonly string[] D = CDtCreateDocTable.COLUMNES;
        /// <summary>
        /// Folder statement: matches on EncodedAbsLocation, takes FolderId from the live row f and
        /// every column from index 1 on from t. It pairs the columns by position, so index 0 of F
        /// must be the folder id. Temp folders with no live match are not inserted by this command.
        /// Example: a folder whose Modified changed is rewritten with the new value under its old
        /// FolderId.
        /// </summary>
        private static readonly string[] F = CDtCreateFolderTable.COLUMNES;

        /// <summary>
        /// コマンド。
        /// </summary>
        private static readonly string COMMAND = new StringBuilder()
                // 変更データのフォルダIDを更新
                    .REPLACE().Append("Folder").Append("(").AppendCols(F, 0).Append(")")
                        .SELECT().Append("f.").Append(CDtCreateFolderTable.Columns.FolderId).Append(",").AppendCols("t.", F, 1)
                        .FROM().Append("Folder").Append(" f,").Append("TempFolder").Append(" t")
                        .WHERE()
                            .Append(" f.").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation).Append("=t.").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation)
                            .AND()
                                .Append("(")
                                    .Append("  f.").Append(CDtCreateDocTable.Columns.FileAttributes).Append("!=t.").Append(CDtCreateDocTable.Columns.FileAttributes)
                                .OR()
                                    .Append("  f.").Append(CDtCreateFolderTable.Columns.Created).Append("!=t.").Append(CDtCreateFolderTable.Columns.Created)
                                .OR()
                                    .Append("  f.").Append(CDtCreateFolderTable.Columns.Modified).Append("!=t.").Append(CDtCreateFolderTable.Columns.Modified)
                                .OR()
                                    .Append("  f.").Append(CDtCreateFolderTable.Columns.CrawlState).Append("!=t.").Append(CDtCreateFolderTable.Columns.CrawlState).Append(")")
                        .Append(";")
                    .REPLACE().Append("Document").Append("(").AppendCols(D, 0).Append(")")
                        .SELECT().Append("d.").Append(CDtCreateDocTable.Columns.DocumentId).Append(",").Append("d.").Append(CDtCreateDocTable.Columns.FolderId).Append(",").AppendCols(" td.", D, 2)
                        .FROM().Append("Folder").Append(" f,").Append("Document").Append(" d,").Append("TempFolder").Append(" tf,").Append("TempDocument").Append(" td")
                        .WHERE()
                            .Append(" f.").Append(CDtCreateFolderTable.Columns.FolderId).Append("=d.").Append(CDtCreateDocTable.Columns.FolderId)
                            .AND()
                            .Append(" tf.").Append(CDtCreateFolderTable.Columns.FolderId).Append("=td.").Append(CDtCreateDocTable.Columns.FolderId)
                            .AND()
                            .Append("  f.").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation).Append("=tf.").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation)
                            .AND()
                            .Append("  d.").Append(CDtCreateDocTable.Columns.FileLeafName).Append("=td.").Append(CDtCreateDocTable.Columns.FileLeafName)
                            .AND()
                                .Append("(")
                                    .Append("   d.").Append(CDtCreateDocTable.Columns.FileAttributes).Append("!=td.").Append(CDtCreateDocTable.Columns.FileAttributes)
                                .OR()
                                    .Append("   d.").Append(CDtCreateDocTable.Columns.Created).Append("!=td.").Append(CDtCreateDocTable.Columns.Created)
                                .OR()
                                    .Append("   d.").Append(CDtCreateDocTable.Columns.Modified).Append("!=td.").Append(CDtCreateDocTable.Columns.Modified)
                                .OR()
                                    .Append("   d.").Append(CDtCreateDocTable.Columns.FileSize).Append("!=td.").Append(CDtCreateDocTable.Columns.FileSize).Append(")")
                        .Append(";")
                .ToString();

        #endregion

    }

    /// <summary>
    /// 一時テーブルのデータを削除。
    /// </summary>
    public class CDtDeleteTemp : CDtDaoCommandNonQuery
    {
        #region 実装

        /// <summary>
        /// Clears both temp tables in one command with no WHERE, TempDocument first and then
        /// TempFolder, so every staged row is removed.
        /// </summary>
        public CDtDeleteTemp()
            : base(false)
        {
        }

        /// <summary>
        /// コマンド。
        /// </summary>
        public override string CommandText { get { return COMMAND; } }

        #endregion
        #region 内部実装

        /// <summary>
        /// コマンド。
        /// </summary>
        private static readonly string COMMAND = new StringBuilder()
                .DELETE("TempDocument").Append(";")
                .DELETE("TempFolder").Append(";")
                .ToString();

        #endregion

    }

}
