using System;
using System.Data.Common;

namespace Selnevel.elroVo.DMS.DBManager.DAO
{
    /// <summary>
    /// Sqlを直打ちする抽象クラス
    /// </summary>
    /// <typeparam name="TParams">パラメータ型</typeparam>
    /// <typeparam name="TResult">結果型</typeparam>
    public abstract class AbstractDaoSql<TParams, TResult> : CDtAbstractDaoCommand<TParams, TResult>, IDtDaoExecute<TResult>, IDtDaoExecute
        where TParams : new()
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="isTransaction">トランザクションを使用しているかどうか</param>
        protected AbstractDaoSql(Boolean isTransaction) 
            : base(isTransaction)
        {
        }

        /// <summary>
        /// コマンド文
        /// </summary>
        public override sealed string CommandText
        {
            // The command text is fixed to empty and cannot be overridden further down.
            get { return ""; }
        }

        /// <summary>
        /// パラメータを生成する
        /// </summary>
        protected override void CreateParameters()
        {
        }

        /// <summary>
        /// DBパラメータにパラメータ値を設定する
        /// </summary>
        /// <param name="dbParameters">DBパラメータコレクション</param>
        /// <param name="parameters">設定値</param>
        protected override void SetDbParameters(DbParameterCollection dbParameters, TParams parameters)
        {
        }

        /// <summary>
        /// コマンドを実行する。
        /// </summary>
        /// <param name="cmd">コマンド</param>
        /// <returns>結果</returns>
        protected internal override TResult ExecuteDb(DbCommand cmd)
        {
            // ExecuteInnerTran is not overridden in this class, so the inherited path reaches this
            // method and throws NotSupportedException unless a derived class replaces
            // ExecuteInnerTran.
            throw new NotSupportedException();
        }
    }
}
