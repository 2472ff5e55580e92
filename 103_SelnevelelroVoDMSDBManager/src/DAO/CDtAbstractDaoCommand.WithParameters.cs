/*
 * Adds a single parameter object to a database command and runs the command once. Construction
 * calls the derived CreateParameters through CreateParameters(DbCommand), prepares the command,
 * and then stores a fresh NewParameters result. Callers set Parameters; ExecuteInnerTran then
 * connects the command and runs ExecuteParam. ExecuteParam copies Parameters into the DB
 * parameters via SetDbParameters and hands the command to ExecuteDb. The command used is the one
 * last passed to CopyCommand, and Clone gives each copy its own new parameter object.
 */
using System;
using System.Data.Common;
using Selnevel.elroVo.DMS.DBManager.Utility;

namespace Selnevel.elroVo.DMS.DBManager.DAO
{
    /// <summary>
    /// コマンドの抽象クラス
    /// </summary>
    public abstract class CDtAbstractDaoCommand<TParams, TResult> : CDtAbstractDaoCommand<TResult>, IDtDaoExecute<TResult>, IDtDaoExecute
    {
        #region メンバ変数

        /// <summary>
        /// ログ
        /// </summary>
        private static CDtDbmLogging s_log = CDtDbmLogging.GetInstance();

        /// <summary>
        /// DBコマンド
        /// </summary>
        private DbCommand m_cmd;

        /// <summary>
        /// コマンドのパラメータ
        /// </summary>
        private TParams m_parameters;

        #endregion メンバ変数

        /// <summary>
        /// 新しいパラメータを取得する
        /// </summary>
        /// <returns>TParams</returns>
        protected abstract TParams NewParameters();

        /// <summary>
        /// パラメータを生成する
        /// </summary>
        protected abstract void CreateParameters();

        /// <summary>
        /// DBパラメータにパラメータ値を設定する
        /// </summary>
        /// <param name="dbParameters">DBパラメータコレクション</param>
        /// <param name="parameters">設定値</param>
        protected abstract void SetDbParameters(DbParameterCollection dbParameters, TParams parameters);

        #region プロパティ

        /// <summary>
        /// パラメータ
        /// </summary>
        public TParams Parameters
        {
            set
            {
                m_parameters = value;
            }
            get
            {
                return m_parameters;
            }
        }

        #endregion プロパティ

        #region メソッド

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="isTransaction">トランザクションを使用しているかどうか</param>
        protected CDtAbstractDaoCommand(Boolean isTransaction) : 
            base(isTransaction)
        {
            // m_cmd holds only what CopyCommand stored, so it must be set by now or
            // CreateParameters(DbCommand) throws ArgumentNullException. These calls reach derived
            // overrides before any derived constructor body runs, so those overrides must not rely
            // on fields the bodies set.
            CreateParameters(m_cmd);
            // Parameters starts as whatever NewParameters returns, so a caller that never sets it
            // runs with these initial values.
            m_parameters = NewParameters();
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="isTransaction">トランザクションを使用しているかどうか</param>
        /// <param name="commandText">DBコマンドの文</param>
        protected CDtAbstractDaoCommand(Boolean isTransaction, String commandText) :
            base(isTransaction, commandText)
        {
            // Same order as the other constructor; the command text goes to the base constructor
            // first.
            CreateParameters(m_cmd);
            m_parameters = NewParameters();
        }

        /// <summary>
        /// コピー
        /// </summary>
        /// <returns>CDtDaoCommand</returns>
        public override CDtAbstractDaoCommand<TResult> Clone()
        {
            CDtAbstractDaoCommand<TParams, TResult> command =
                (CDtAbstractDaoCommand<TParams, TResult>)base.Clone();

            // The clone gets a new parameter object in place of whatever base.Clone left in
            // m_parameters, so the two commands do not share one parameter object.
            command.m_parameters = NewParameters();

            return command;
        }

        /// <summary>
        /// コピー
        /// </summary>
        /// <param name="cmd">DBコマンド</param>
        protected override void CopyCommand(DbCommand cmd)
        {
            // Only this reference is kept; CreateParameters(DbCommand) and ExecuteParam both work
            // on it.
            m_cmd = cmd;
        }

        /// <summary>
        /// コマンドのパラメータを生成する
        /// </summary>
        /// <param name="cmd">使用するコマンド</param>
        protected virtual void CreateParameters(DbCommand cmd)
        {
            if (cmd == null)
            {
                throw new ArgumentNullException("cmd");
            }

            CreateParameters();
            // Prepare is called only after the derived CreateParameters has added its parameters.
            cmd.Prepare();
        }

        #region IDtDaoExecute メンバ

        /// <summary>
        /// コマンドを実行する。
        /// </summary>
        /// <param name="con">コネクション</param>
        /// <returns>実行結果</returns>
        protected internal override TResult ExecuteInnerTran(DbConnection con)
        {
            // Whatever ConnectedCommand returns is disposed after the single execution or on an
            // exception.
            using (this.ConnectedCommand(con))
            {
                return this.ExecuteParam();
            }
        }

        #endregion

        #region private メソッド

        /// <summary>
        /// コマンドを実行する。
        /// </summary>
        private TResult ExecuteParam()
        {
            try
            {
                // Values are copied on every execution, so changes to Parameters between runs take
                // effect on the next run.
                SetDbParameters(m_cmd.Parameters, Parameters);

                return ExecuteDb(m_cmd);
            }
            catch (DbException)
            {
                // Logs only the command text, then rethrows the original exception unchanged.
                // Other exception types pass through without this log.
                s_log.LogError(m_cmd.CommandText);
                throw;
            }
        }

        #region 継承クラス向けメソッド

        /// <summary>
        /// コマンドを実行する。
        /// </summary>
        /// <typeparam name="TP">ベースのコマンドのパラメータ型</typeparam>
        /// <typeparam name="TR">ベースのコマンドの結果型</typeparam>
        /// <param name="cmd">コマンド</param>
        /// <returns>実行結果</returns>
        protected override TR InternalExecuteParam<TP, TR>(CDtAbstractDaoCommand<TP, TR> cmd)
        {
            if (cmd == null)
            {
                throw new ArgumentNullException("cmd");
            }

            // Runs the given command's ExecuteParam directly, skipping the ConnectedCommand step
            // that ExecuteInnerTran performs.
            return cmd.ExecuteParam();
        }

        #endregion

        #endregion privateメソッド

        #endregion メソッド
    }
}
