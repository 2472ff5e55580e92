/*
 * Counts the rows in the Thumbnail table with one count(*) query and returns the number, or -1
 * when the reader yields no row.
 */
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;
using System;
using System.Linq;
using System.Text;
using System.Data.Common;

namespace Selnevel.elroVo.DMS.DBManager.DAO.SMB
{
    /// <summary>
    /// サムネイルのレコード数を取得する.
    /// </summary>
    public class CDtDbThumbCount : CDtDaoCommandQuery<long>
    {
        /// <summary>コマンド.</summary>
        private static readonly string COMMAND = DaoUtility.FROM(
           DaoUtility.SELECT(new StringBuilder()).Append("count(*)")).Append("Thumbnail").ToString();

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public CDtDbThumbCount() : base(false) { }
        /// <summary>
        ///  <see cref="CommandText"/> を取得する.
        /// </summary>
        /// <value><see cref="CommandText"/></value>
        public override string CommandText { get { return COMMAND; } }

        /// <summary>
        /// <see cref="DbDataReader"/>に従ってデータレコード数を返却する.
        /// </summary>
        /// <param name="r"> <see cref="DbDataReader"/>.</param>
        /// <returns> レコード数.</returns>
        protected override long Read(DbDataReader r)
        {
            if (r == null)
            {
                throw new ArgumentNullException("r");
            }

            if (r.Read())
            {
                int i = 0;
                // The count is read from the first column as a double and truncated to long.
                return (long)r.GetDouble(i++);
            }

            // -1 signals no row, which CDtDbSizeLimiter treats as nothing to trim.
            return -1L;
        }
    }
}
