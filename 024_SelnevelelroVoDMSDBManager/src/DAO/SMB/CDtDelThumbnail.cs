/*
 * Deletes the oldest-created thumbnails, up to a given row count, in two statements. The nested
 * DaoUtility calls read from the innermost outward. First, an update of Document ORs 2 into
 * ExtendedInfoState for documents joined to Thumbnail whose ExtendedInfoState equals 65536,
 * ordered by thumbnail Created then FolderId and capped by @limit. Then a delete removes every
 * Thumbnail row whose document has bit 2 set. A marked row's state becomes 65538, so it no longer
 * equals 65536 and is not chosen again. The delete matches every document with bit 2 set, not only
 * those marked in this run.
 */
using Selnevel.elroVo.DMS.DBManager.DAO.SMB;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;
using System;
using System.Linq;
using System.Text;
using System.Data.Common;
using System.Data;

namespace Selnevel.elroVo.DMS.DBManager.DAO.SMB
{
    /// <summary>
    /// 古くから作ったサムネイルを上限個数分削除する
    /// </summary>
    public class CDtDelThumbnail : CDtDaoCommandNonQuery<Int32>
    {
        /// <summary>削除問い合わせ、プレースホルダー =@limit <see cref="CreateParameters"/>.</summary>
        private static readonly string COMMAND =
                 DaoUtility.WHERE(DaoUtility.FROM(DaoUtility.SELECT(DaoUtility.IN(DaoUtility.WHERE(
                     DaoUtility.DELETE(
                         DaoUtility.LIMIT(
                             DaoUtility.ORDER_BY(DaoUtility.WHERE(DaoUtility.ON(DaoUtility.JOIN(DaoUtility.INNER(DaoUtility.FROM(DaoUtility.SELECT(DaoUtility.IN(
                                 DaoUtility.WHERE(DaoUtility.UPDATE_SET(new StringBuilder(), "Document")
                                 .Append(CDtCreateDocTable.Columns.ExtendedInfoState).Append("=").Append(CDtCreateDocTable.Columns.ExtendedInfoState).Append("|").Append(2L)).Append(CDtCreateDocTable.Columns.DocumentId)).Append("("))
                                 .Append(" d.").Append(CDtCreateDocTable.Columns.DocumentId)).Append("Document").Append(" d")))
                                 .Append("Thumbnail").Append(" t")).Append(" d.").Append(CDtCreateDocTable.Columns.DocumentId).Append("=").Append(" t.").Append(CDtCreateThumbnailTable.Columns.DocumentId))
                                 .Append(" d.").Append(CDtCreateDocTable.Columns.ExtendedInfoState).Append("=").Append(65536L))
                                 .Append(" t.").Append(CDtCreateThumbnailTable.Columns.Created).Append(",").Append(" d.").Append(CDtCreateDocTable.Columns.FolderId))
                             .Append("@limit").Append(")").Append(";"), "Thumbnail"))
                     .Append(CDtCreateThumbnailTable.Columns.DocumentId)).Append("("))
                     .Append(CDtCreateDocTable.Columns.DocumentId)).Append("Document"))
                     .Append(CDtCreateDocTable.Columns.ExtendedInfoState).Append("&").Append(2L).Append("!=0").Append(")").Append(";").ToString();

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public CDtDelThumbnail() : base(false) { }
        /// <summary>
        ///  <see cref="CommandText"/> を取得する.
        /// </summary>
        /// <value><see cref="CommandText"/></value>
        public override string CommandText { get { return COMMAND; } }

        /// <summary>
        /// <see cref="Int32"/>のnew.
        /// </summary>
        /// <returns>0 default</returns>
        protected override Int32 NewParameters()
        {
            // The cap defaults to 0 until the caller assigns Parameters.
            return 0;
        }

        /// <summary>
        /// パラメータ作成.
        /// </summary>
        protected override void CreateParameters()
        {
            // @limit is the only parameter, so it sits at index 0.
            ParameterAdd("@limit", DbType.Int32);
        }

        /// <summary>
        /// パラメータセット.
        /// </summary>
        /// <param name="dbParameters">パラメータコレクション.</param>
        /// <param name="parameters">パラメータ.</param>
        protected override void SetDbParameters(System.Data.Common.DbParameterCollection dbParameters, int parameters)
        {
            if (dbParameters == null)
            {
                throw new System.ArgumentNullException("dbParameters");
            }

            // Binds the row cap; e.g. 10 marks, then deletes, thumbnails for at most the 10
            // documents with the oldest Created values.
            dbParameters[0].Value = parameters;
        }
    }
}
