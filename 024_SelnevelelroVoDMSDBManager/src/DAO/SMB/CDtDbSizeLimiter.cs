/*
 * Trims the Thumbnail table to a row limit on the connection the caller passes in. It counts
 * thumbnail rows with CDtDbThumbCount and, when the count exceeds Param.CountLimit, runs
 * CDtDelThumbnail with the excess as its row cap. Each command is connected within its own using
 * scope, and start and end are logged around the whole run.
 */
using Selnevel.elroVo.DMS.DBManager.Utility;
using System.Data.Common;

namespace Selnevel.elroVo.DMS.DBManager.DAO.SMB
{
    /// <summary>
    /// サムネイルテーブルの上限300,000行を法として、サムネイルテーブル側のデータを削除する
    /// 削除条件は ExtendInfo列に、 サムネイルE_STATE_CREATED = 0x00010000 ビットが立っている場合<br />
    /// </summary>
    public class CDtDbSizeLimiter : AbstractDaoSql<CDtDbSizeLimiter.Param, int>
    {
        /// <summary>パラメータの個数.</summary>
        public class Param
        {
            /// <summary>上限サイズを取得または設定する.</summary>
            /// <value>上限サイズ.</value>
            public long CountLimit { get; set; }
        }

        /// <summary>
        /// ロギング.
        /// </summary>
        private static CDtDbmLogging s_log = CDtDbmLogging.GetInstance();
        /// <summary>DB内行取得.</summary>
        private CDtAbstractDaoCommand<long> m_len = new CDtDbThumbCount();

        /// <summary>DB内削除.</summary>
        private CDtAbstractDaoCommand<int, int> m_del = new CDtDelThumbnail();

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public CDtDbSizeLimiter() : base(false) { }

        /// <summary>
        /// <see cref="Param"/>の new.
        /// </summary>
        /// <returns><see cref="Param"/>のnew.</returns>
        protected override CDtDbSizeLimiter.Param NewParameters()
        {
            // CountLimit starts at 0 unless the caller sets it, and at 0 every thumbnail row
            // counts as excess.
            return new CDtDbSizeLimiter.Param();
        }

        /// <summary>
        /// パラメータにもとづいて、サムネイルを削除する.<br />
        /// 削除条件は ExtendInfo列に、 サムネイルE_STATE_CREATED = 0x00010000 ビットが立っている場合
        /// </summary>
        /// <param name="con">コネクション.</param>
        /// <returns>0:成功、0以外:失敗.</returns>
        protected internal override int ExecuteInnerTran(DbConnection con)
        {
            // The class and method name form the tag that pairs the start and end log entries.
            string path = this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;

            s_log.LogLocalFunctionStart(path, "{0} - DbConnection : {1}", this.GetType().Name, con != null ? con.ConnectionString : "null");
            try
            {
                // Stays -1 when the count is 0 or when the count query returned no row (-1).
                int ret = -1;

                // クエリ実施
                using (this.InternalConnectedCmd(con, m_len))
                {
                    var value = this.InternalExecuteParam(m_len);

                    if (value > 0)
                    {
                        s_log.LogComment(2, "{0}, db size limit. thumbnail rows {1}", DbName, value);

                        // A positive count at or under the limit reports success without deleting
                        // anything.
                        ret = 0;

                         if (value > Parameters.CountLimit)
                        {
                            //DB内のデータを削除
                            using (this.InternalConnectedCmd(con, m_del))
                            {
                                // E.g. 300,010 rows with a limit of 300,000 gives 10 rows to
                                // delete.
                                var delRowCount = value - Parameters.CountLimit;
                                s_log.LogInformation("{0}, document delete rows {1},DBsize {2}", DbName, delRowCount, value);

                                // Narrowed to int because the @limit parameter is typed Int32.
                                m_del.Parameters = (int)delRowCount;

                                // The delete's result becomes the method's result.
                                ret = this.InternalExecuteParam(m_del);
                            }
                        }
                    }
                }

                return ret;
            }
            finally
            {
                // Runs in finally, so the end entry is logged even when a command throws.
                s_log.LogLocalFunctionEnd(path, "");
            }
        }
    }
}
