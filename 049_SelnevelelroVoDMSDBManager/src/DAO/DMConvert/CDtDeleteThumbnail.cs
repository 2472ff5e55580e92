/*
 * Deletes every Thumbnail row whose DocumentId equals a given document id, which is passed as the
 * long command parameter. The single DbParameter is created once in CreateParameters. Its value is
 * set, then logged, in SetDbParameters before each execution.
 */
using System;
using System.Data.Common;
using System.Text;

using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;

namespace Selnevel.elroVo.DMS.DBManager.DAO.DMConvert
{
    /// <summary>
    /// THUMBNAILテーブルの削除コマンドパラメータ
    /// </summary>
    public class CDtDeleteThumbnail : CDtDaoCommandNonQuery<long>
    {
        #region メンバ変数
        /// <summary>
        /// ログ関連
        /// </summary>
        private static CDtDbmLogging s_logger = CDtDbmLogging.GetInstance();
        #endregion

        #region 定数
        private const string TABLE_NAME = "Thumbnail";

        /// <summary>
        /// カラムのデータ型
        /// </summary>
        private static readonly System.Data.DbType[] TT = CDtCreateThumbnailTable.COLUMNES_TYPE;

        /// <summary>
        /// SQLの作成
        /// </summary>
        private static readonly string COMMAND = DaoUtility.WHERE(
                DaoUtility.DELETE(new StringBuilder(), TABLE_NAME))
                    .Append(CDtCreateThumbnailTable.Columns.DocumentId).Append("=@").Append(CDtCreateThumbnailTable.Columns.DocumentId).ToString();
        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtDeleteThumbnail()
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
        /// パラメータを宣言して返す
        /// </summary>
        /// <returns>パラメータ</returns>
        protected override long NewParameters()
        {
            // -1 is only the initial value; callers assign the real document id to Parameters
            // before executing.
            return -1;
        }

        /// <summary>
        /// DbParameterのコレクションの作成
        /// </summary>
        protected override void CreateParameters()
        {
            // The parameter name is built from the same DocumentId column name as the WHERE
            // placeholder, so the two match. Its DbType is taken from the first entry of the
            // Thumbnail column types.
            ParameterAdd("@" + CDtCreateThumbnailTable.Columns.DocumentId, TT[0]);
        }

        /// <summary>
        /// パラメータの値を設定
        /// </summary>
        /// <param name="dbParameters">DBパラメータコレクション</param>
        /// <param name="parameters">INSERT、UPDATE、DELETEパラメータ</param>
        protected override void SetDbParameters(DbParameterCollection dbParameters, long parameters)
        {
            if (dbParameters == null)
            {
                throw new ArgumentNullException("dbParameters");
            }

            int i = 0;
            // Slot 0 is the only parameter and receives the document id.
            dbParameters[i++].Value = parameters;

            // Logging runs after the value is set, so the log shows the bound id.
            s_logger.LogDbParameters(GetType().Name, dbParameters);
        }
    }
}
