/*
 * Same scalar read as the parameterless variant, except the command first gets its DB parameters
 * from a TParams object through the base class.
 */
using System;
using System.Data.Common;

namespace Selnevel.elroVo.DMS.DBManager.DAO
{
    /// <summary>
    /// スカラー値を返す参照系処理用のコマンド
    /// </summary>
    public abstract class CDtDaoCommandScalar<TParams, TResult> : CDtAbstractDaoCommand<TParams, TResult>
        where TParams : new()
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

            // The unboxing cast needs the provider's value type to match TResult exactly. An empty
            // result gives null and a NULL column gives DBNull.Value; neither converts to a value
            // type.
            return (TResult)cmd.ExecuteScalar();
        }
    }
}
