/*
 * Runs a command with no parameter object and returns the first column of the first row, cast to
 * TResult.
 */
using System;
using System.Data.Common;

namespace Selnevel.elroVo.DMS.DBManager.DAO
{
    /// <summary>
    /// スカラー値を返す参照系処理用のコマンド
    /// </summary>
    public abstract class CDtDaoCommandScalar<TResult> : CDtAbstractDaoCommand<TResult>
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="isTransaction">トランザクションを使用しているかどうか</param>
        protected CDtDaoCommandScalar(Boolean isTransaction) :
            base(isTransaction)
        {
        }

        /// <summary>
        /// コマンドを実行する。
        /// </summary>
        /// <param name="cmd">コマンド</param>
        /// <returns>結果</returns>
        protected internal override TResult ExecuteDb(DbCommand cmd)
        {
            if (cmd == null)
            {
                throw new ArgumentNullException("cmd");
            }

            // ExecuteScalar returns null for an empty result and DBNull.Value for a NULL column.
            // Neither casts to a value type, and a boxed value must be exactly TResult, e.g. an
            // Int64 count cannot unbox as Int32.
            return (TResult)cmd.ExecuteScalar();
        }
    }
    // ElroVo022103↑
}
