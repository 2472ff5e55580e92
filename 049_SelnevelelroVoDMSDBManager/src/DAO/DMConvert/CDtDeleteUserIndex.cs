/*
 * Deletes all UserIndex rows for one document id, passed as the long command parameter. It follows
 * the same pattern as the thumbnail delete. A fixed DELETE ... WHERE is built once, a single
 * DbParameter is registered, and its value is set and logged for each execution.
 */
using System;
using System.Data.Common;
using System.Text;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;

namespace Selnevel.elroVo.DMS.DBManager.DAO.DMConvert
{
    /// <summary>
    /// インデックスを削除するコマンド用のパラメータです。
    /// </summary>
    public class CDtDeleteUserIndex : CDtDaoCommandNonQuery<long>
    {
        #region メンバ変数
        /// <summary>
        /// ログ関連
        /// </summary>
        private static CDtDbmLogging s_logger = CDtDbmLogging.GetInstance();
        #endregion

        #region 定数
        private const string TABLE_NAME = "UserIndex";

        /// <summary>
        /// SQLの作成
        /// </summary>
        private static readonly string COMMAND = DaoUtility.WHERE(
            DaoUtility.DELETE(new StringBuilder(), TABLE_NAME))
                .Append(CDtCreateDocTable.Columns.DocumentId).Append("=@").Append(CDtCreateDocTable.Columns.DocumentId).ToString();
        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtDeleteUserIndex()
            :
            base(true)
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
            // -1 is only the initial value, kept until the caller sets the document id.
            return -1;
        }

        /// <summary>
        /// DbParameterのコレクションの作成
        /// </summary>
        protected override void CreateParameters()
        {
            // The name and the WHERE placeholder both come from the Document table's DocumentId
            // column name, so they match. The DbType is looked up in the UserIndex column types at
            // the position of the UserIndex DocumentId column.
            ParameterAdd("@" + CDtCreateDocTable.Columns.DocumentId,
                CDtCreateUserIndexTable.COLUMNES_TYPE[(int)CDtCreateUserIndexTable.Columns.DocumentId]);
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

            // The document id goes into the single parameter at slot 0 and is then logged.
            dbParameters[0].Value = parameters;

            s_logger.LogDbParameters(GetType().Name, dbParameters);
        }
    }
}
