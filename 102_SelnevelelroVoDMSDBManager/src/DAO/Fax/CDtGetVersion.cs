using System;
using System.Text;
using System.Data;
using System.Data.Common;

namespace Selnevel.elroVo.DMS.DBManager.DAO.Fax
{
    /// <summary>
    /// データベースのバージョン取得
    /// </summary>
    public class CDtGetVersion
        : CDtDaoCommandQuery<long?>
    {
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtGetVersion()
            : base(false)
        {

        }
        #endregion

        #region プロパティ
        /// <summary>
        /// SQL文を取得します。
        /// </summary>
        public override string CommandText
        {
            get { return COMMAND; }
        }
        #endregion

        #region createSQLメソッド
        /// <summary>
        /// SQLを生成します。
        /// </summary>
        /// <returns>生成したSQL文</returns>
        internal static string CreateSQL()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("PRAGMA user_version");

            return sb.ToString();
        }
        #endregion

        #region 基底クラスのメソッドの実装
        /// <summary>
        /// 指定したDbDataReaderからスキーマを読み込みます。
        /// </summary>
        /// <param name="r">DbDataReader</param>
        /// <returns>読み込んだスキーマを格納する構造体です。</returns>
        protected override long? Read(DbDataReader r)
        {
            if (r == null)
            {
                throw new ArgumentNullException("r");
            }

            // Both a missing row and a NULL in column 0 give null. A null result therefore means
            // that no version was read, which is not the same as version 0.
            if (r.Read())
            {
                int col_start = 0;
                if (r.IsDBNull(col_start))
                {
                    return null;
                }
                else
                {
                    return r.GetInt64(col_start);
                }
            }
            return null;
        }
        #endregion

        // COMMAND文の生成
        private static readonly string COMMAND = CreateSQL();
    }
}
