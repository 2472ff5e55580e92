/*
 * Deletes every Thumbnail row of one document with a single DELETE whose only parameter is a
 * document id. CreateParameters adds that one parameter, and SetDbParameters writes the id into
 * slot 0 and logs the collection. CDtInsertExtendedInfs runs it before it writes new thumbnails
 * for the document.
 */
using System;
using System.Data.Common;
using System.Text;

using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;

namespace Selnevel.elroVo.DMS.DBManager.DAO.SMB
{
    /// <summary>
    /// [SMB]指定ドキュメントのサムネイルを削除する
    /// </summary>
    public class CDtDeleteThumbnail : CDtDaoCommandNonQuery<long>
    {
        #region メンバ変数
        /// <summary>
        /// ログ
        /// </summary>
        private static CDtDbmLogging s_logger = CDtDbmLogging.GetInstance();
        #endregion

        #region 定数
        /// <summary>
        /// Thumbnailテーブルの列の型
        /// </summary>
        private static readonly System.Data.DbType[] TT = CDtCreateThumbnailTable.COLUMNES_TYPE;

        /// <summary>
        /// DELETE FROM Thumbnail WHERE DocumentId=@DocumentId
        /// </summary>
        private static readonly string COMMAND = DaoUtility.WHERE(
                DaoUtility.DELETE(new StringBuilder(), CDtCreateThumbnailTable.TABLE_NAME))
                    .Append(CDtCreateThumbnailTable.Columns.DocumentId).Append("=@").Append(CDtCreateThumbnailTable.Columns.DocumentId).ToString();
        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtDeleteThumbnail()
            : base(false)
        {
        }

        /// <summary>
        /// SQL文
        /// </summary>
        public override string CommandText
        {
            // The column name in COMMAND comes from the enum member's name via Append, so renaming
            // Columns.DocumentId changes the SQL as well as the parameter name.
            get { return COMMAND; }
        }

        /// <summary>
        /// パラメータ(ドキュメントID)の初期値
        /// </summary>
        protected override long NewParameters()
        {
            // -1 is the id the command holds until the caller assigns a real document id.
            return -1;
        }

        /// <summary>
        /// パラメータ作成
        /// </summary>
        protected override void CreateParameters()
        {
            // The type is looked up by casting the enum member to int, so that member's value must
            // equal the column's position in COLUMNES_TYPE.
            ParameterAdd("@" + CDtCreateThumbnailTable.Columns.DocumentId, TT[(int)CDtCreateThumbnailTable.Columns.DocumentId]);
        }

        /// <summary>
        /// パラメータ設定
        /// </summary>
        /// <param name="dbParameters">パラメータコレクション</param>
        /// <param name="parameters">ドキュメントID</param>
        protected override void SetDbParameters(DbParameterCollection dbParameters, long parameters)
        {
            if (dbParameters == null)
            {
                throw new ArgumentNullException("dbParameters");
            }

            // Slot 0 exists because CreateParameters adds exactly one parameter; the value is
            // logged only after it has been assigned.
            dbParameters[0].Value = parameters;
            s_logger.LogDbParameters(GetType().Name, dbParameters);
        }
    }
}
