/*
 * Reads which thumbnail sizes a document already has and when each was created. CreateParameters
 * adds the document-id parameter, and SetDbParameters fills it from Param. Read turns every
 * Size/Created row into a map from size character to creation time and returns it inside a
 * CDtDbmItemInfo tagged with the queried document id.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Text;

using Selnevel.elroVo.DMS.DBManager.SMB;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;

namespace Selnevel.elroVo.DMS.DBManager.DAO.SMB
{
    /// <summary>
    /// [SMB]ドキュメントの登録済みサムネイルのサイズと作成日時を取得する
    /// </summary>
    public class CDtSelectThumbnail : CDtDaoCommandQuery<CDtSelectThumbnail.Param, CDtDbmItemInfo>
    {
        #region 入れ子型
        /// <summary>
        /// 検索条件
        /// </summary>
        public class Param
        {
            /// <summary>ドキュメントID</summary>
            public long DocumentId { get; set; }
        }
        #endregion

        #region 定数
        /// <summary>
        /// ログ
        /// </summary>
        private static CDtDbmLogging s_logger = CDtDbmLogging.GetInstance();

        /// <summary>
        /// Indexed by casting Columns.DocumentId to int, so its enum value must match the column's
        /// position in the Thumbnail type array.
        /// </summary>
        private static readonly System.Data.DbType[] TT = CDtCreateThumbnailTable.COLUMNES_TYPE;

        /// <summary>
        /// SELECT Size,Created FROM Thumbnail WHERE DocumentId=@DocumentId
        /// </summary>
        private static readonly string COMMAND = DaoUtility.WHERE(DaoUtility.FROM(
                DaoUtility.SELECT(new StringBuilder())
                    .Append(CDtCreateThumbnailTable.Columns.Size).Append(",").Append(CDtCreateThumbnailTable.Columns.Created))
                    .Append(CDtCreateThumbnailTable.TABLE_NAME))
                    .Append(CDtCreateThumbnailTable.Columns.DocumentId).Append("=@").Append(CDtCreateThumbnailTable.Columns.DocumentId)
                    .ToString();
        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtSelectThumbnail()
            : base(false)
        {
        }

        /// <summary>
        /// SQL文
        /// </summary>
        public override string CommandText
        {
            get { return COMMAND; }
        }

        /// <summary>
        /// 新しい検索条件
        /// </summary>
        protected override Param NewParameters()
        {
            // DocumentId defaults to 0 until the caller sets it.
            return new Param();
        }

        /// <summary>
        /// パラメータ作成
        /// </summary>
        protected override void CreateParameters()
        {
            // There is only one parameter, so SetDbParameters writes slot 0.
            ParameterAdd("@" + CDtCreateThumbnailTable.Columns.DocumentId, TT[(int)CDtCreateThumbnailTable.Columns.DocumentId]);
        }

        /// <summary>
        /// パラメータ設定
        /// </summary>
        protected override void SetDbParameters(DbParameterCollection dbParameters, Param parameters)
        {
            if (dbParameters == null)
            {
                throw new ArgumentNullException("dbParameters");
            }
            if (parameters == null)
            {
                throw new ArgumentNullException("parameters");
            }

            dbParameters[0].Value = parameters.DocumentId;
            s_logger.LogDbParameters(GetType().Name, dbParameters);
        }

        /// <summary>
        /// サイズ('L','M','S')ごとの作成日時を ThumbnailInfo に入れて返す。サムネイルが無ければ空。
        /// </summary>
        protected override CDtDbmItemInfo Read(DbDataReader r)
        {
            if (r == null)
            {
                throw new ArgumentNullException("r");
            }

            // Rows ('L', 100) and ('S', 200) yield {L:100, S:200}; a size with no row simply has
            // no key.
            var info = new Dictionary<char, long>();
            while (r.Read())
            {
                // Only the first character of Size is kept, so the column must be non-empty. A
                // repeated size overwrites the earlier time instead of throwing.
                info[r.GetString(0)[0]] = r.GetInt64(1);
            }

            var result = new CDtDbmItemInfo();
            // The id comes from this query's Parameters, not from the rows, so it is set even when
            // no thumbnail exists and the map is empty.
            result.DocumentId = Parameters.DocumentId;
            result.setThumbnailInfo(info);
            return result;
        }
    }
}
