/*
 * Deletes every Annotation row for one document id. The id is passed in as a long and bound to the
 * single DocumentId parameter before the base command runs the DELETE.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Text;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.DBManager.DAO;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;

namespace Selnevel.elroVo.DMS.DBManager.DAO.SMB
{
	/// <summary>
	/// 指定ドキュメントのINFOファイルデータを削除。
	/// </summary>
	public class CDtDeleteAnnotation : CDtDaoCommandNonQuery<long>
    {
        #region 実装

        public CDtDeleteAnnotation()
            : base(false)
        {
        }

        /// <summary>
        /// コマンド。
        /// </summary>
        public override string CommandText { get { return COMMAND; } }

        protected override long NewParameters()
        {
            // Default id before the caller sets one; if the command runs with it unchanged, the
            // DELETE matches only rows whose DocumentId is -1.
            return -1;
        }

        protected override void CreateParameters()
        {
            // Registers one parameter typed by AT[0], the first Annotation column type.
            // SetDbParameters fills it by index 0, so this order and that index must stay in step.
            ParameterAdd("@" + CDtCreateAnnotationTable.Columns.DocumentId, AT[0]);
        }

        #endregion

        #region 内部実装

        private const string TABLE_NAME = "Annotation";

        /// <summary>
        /// ログ機能。
        /// </summary>
        private static CDtDbmLogging s_logger = CDtDbmLogging.GetInstance();

        /// <summary>
        /// パラメータの型定義。
        /// </summary>
        private static readonly DbType[] AT = CDtCreateAnnotationTable.COLUMNES_TYPE;

        /// <summary>
        /// コマンド。
        /// </summary>
        private static readonly string COMMAND = new StringBuilder()
            .DELETE(TABLE_NAME)
            .WHERE()
                .Append(CDtCreateAnnotationTable.Columns.DocumentId).Append("=@").Append(CDtCreateAnnotationTable.Columns.DocumentId).Append(";")
            .ToString();

        /// <summary>
        /// パラメータをセット。
        /// </summary>
        protected override void SetDbParameters(DbParameterCollection dbParameters, long parameters)
        {
            if (dbParameters == null)
            {
                throw new ArgumentNullException("dbParameters");
            }
            var i = 0;
            // Writes the id into the only slot that CreateParameters added.
            dbParameters[i++].Value = parameters;

            // Logs the bound values under the concrete class name, after binding so the logged
            // values are the ones sent.
            s_logger.LogDbParameters(GetType().Name, dbParameters);
        }

        #endregion

    }

}
