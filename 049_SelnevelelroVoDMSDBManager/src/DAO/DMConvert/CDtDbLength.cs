/*
 * Runs one SELECT that returns a size figure for each of the Folder, Document, Annotation and
 * Thumbnail tables, plus a subquery count of Thumbnail rows, and turns that single row into an
 * OutParam. The SQL is built once in a static field from each table's column list. Read maps the
 * five result columns by position and derives two totals from the four sizes.
 */
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;
using System;
using System.Data.Common;
using System.Text;

namespace Selnevel.elroVo.DMS.DBManager.DAO.DMConvert
{
    /// <summary>
    /// DM-Convertレングス取得クエリ
    /// </summary>
    public class CDtDbLength : CDtDaoCommandQuery<CDtDbLength.OutParam>
    {
        #region 定数
        /// <summary>
        /// SQLの作成
        /// </summary>
        private static readonly string COMMAND = DaoUtility.FROM(
                DaoUtility.SELECT(
                    DaoUtility.AppendSelectTableSize(
                        DaoUtility.AppendSelectTableSize(
                            DaoUtility.AppendSelectTableSize(
                                DaoUtility.AppendSelectTableSize(DaoUtility.SELECT(new StringBuilder()), "Folder", CDtCreateFolderTable.COLUMNES)
                                    .Append(" as ").Append("Folder").Append(","),
                                "Document", CDtCreateDocTable.COLUMNES)
                                    .Append(" as ").Append("Document").Append(","),
                            "Annotation", CDtCreateAnnotationTable.COLUMNES)
                            .Append(" as ").Append("Annotation").Append(","),
                        "Thumbnail", CDtCreateThumbnailTable.COLUMNES)
                            .Append(" as ").Append("Thumbnail").Append(",")
                            .Append("("))
                    .Append("count(*)"))
                .Append("Thumbnail").Append(") as rows").ToString();
        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtDbLength()
            :
            base(false)
        {
        }

        /// <summary>
        /// SQLコマンドテキストのプロパティ
        /// </summary>
        public override string CommandText
        {
            get
            {
                return COMMAND;
            }
        }

        /// <summary>
        /// DbDataReaderの処理を行います。
        /// </summary>
        /// <param name="r">DBのレコードセットを管理するDbDataReaddのオブジェクト</param>
        /// <returns>クエリ結果</returns>
        protected override OutParam Read(DbDataReader r)
        {
            // A null reader is rejected before any read is attempted.
            if (r == null)
            {
                throw new ArgumentNullException("r");
            }

            // Stays null when the query yields no row, so callers must check for null before using
            // the totals.
            OutParam result = null;
            if (r.Read())
            {
                result = new OutParam();

                int i = 0;
                // Columns are read by ordinal in the SELECT order Folder, Document, Annotation,
                // Thumbnail, rows. Each is fetched as a double, and the cast to long drops any
                // fraction, so 1234.9 becomes 1234.
                result.FolderLen = (long)r.GetDouble(i++);
                result.DocLen = (long)r.GetDouble(i++);
                result.AnnoLen = (long)r.GetDouble(i++);
                result.ThumLen = (long)r.GetDouble(i++);
                result.Rows = (long)r.GetDouble(i++);

                // Plain sum of the four table sizes; the Thumbnail row count is not part of it.
                result.Length = result.FolderLen + result.DocLen + result.AnnoLen + result.ThumLen;
                // Folder and Document sizes count twice here. For example, sizes 10, 20, 5 and 7
                // give Length 42 and LengthPlus 20 + 40 + 5 + 7 = 72.
                result.LengthPlus = result.FolderLen * 2 + result.DocLen * 2 + result.AnnoLen + result.ThumLen;
            }

            return result;
        }

        /// <summary>
        /// 出力パラメータ
        /// </summary>
        public class OutParam
        {
            /// <summary>
            /// DBサイズ
            /// </summary>
            public long Length { get; set; }

            /// <summary>
            /// DBサイズプラス
            /// </summary>
            public long LengthPlus { get; set; }

            /// <summary>
            /// サムネイル行数
            /// </summary>
            public long Rows { get; set; }

            /// <summary>
            /// フォルダDBサイズ
            /// </summary>
            public long FolderLen { get; set; }

            /// <summary>
            /// ドキュメントDBサイズ
            /// </summary>
            public long DocLen { get; set; }

            /// <summary>
            /// アノテーションDBサイズ
            /// </summary>
            public long AnnoLen { get; set; }

            /// <summary>
            /// サムネイルDBサイズ
            /// </summary>
            public long ThumLen { get; set; }
        }
    }
}
