/*
 * Builds and runs one SQL command against a controller-owned SQLite connection and returns a
 * TResult. The constructor makes a DbCommand from the provider factory, takes its text from
 * CommandText (or a non-blank override), lets the subclass add parameters through CopyCommand, and
 * binds m_daoExecute to the transactional or plain runner. Execute stores the controller and
 * passes m_daoExecute to it; the controller opens the connection and calls back, and
 * ExecuteInnerTran attaches the command, runs ExecuteDb and detaches it again. Nested commands
 * reuse the same open connection and controller through the Internal helpers.
 */
using System;
using System.Collections.Generic;

using System.Data;
using System.Data.Common;
using Selnevel.elroVo.DMS.DBManager.Utility;

namespace Selnevel.elroVo.DMS.DBManager.DAO
{
    /// <summary>
    /// DBアクセスのベースとなるクラス。
    /// 抽象クラスで継承しないと利用できない。
    /// </summary>
    public abstract class CDtAbstractDaoCommand<TResult> : CDtDaoCommand, IDtDaoExecute<TResult>
    {
        /// <summary>
        /// Shared logger; failing SQL text is written here before the DbException is rethrown.
        /// </summary>
        private static CDtDbmLogging s_log = CDtDbmLogging.GetInstance();

        /// <summary>
        /// Set on each Execute, or copied from an outer command when nested; until then DbName is
        /// empty and DbFileLength and LastInsertRowId return -1.
        /// </summary>
        private CDtDaoController m_ctl;
        private DbCommand m_cmd;
        /// <summary>
        /// Wrapper handed out by ConnectedCommand; disposing it only clears m_cmd.Connection, while
        /// the DbCommand itself lives until this object's Dispose.
        /// </summary>
        private DisposableCommand m_dcmd;

        /// <summary>
        /// Bound once to ExecuteTransaction or ExecuteNotTran, so Execute does not test
        /// m_isTransaction on each call.
        /// </summary>
        private Func<DbConnection, TResult> m_daoExecute;
        private bool m_isTransaction;

        protected CDtAbstractDaoCommand(bool isTransaction)
        {
            m_cmd = CDtDaoController.CreateDbCommand();
            m_dcmd = new DisposableCommand(m_cmd);
            // CommandText is abstract and read inside the base constructor, so a subclass getter
            // runs before that subclass's own constructor body and must not rely on fields that
            // body assigns.
            m_cmd.CommandText = CommandText;

            m_isTransaction = isTransaction;
            if (isTransaction)
            {
                m_daoExecute = ExecuteTransaction;
            }
            else
            {
                m_daoExecute = ExecuteNotTran;
            }

            // Also a virtual call from the base constructor, with the same limit: subclass fields
            // set in the subclass constructor are not yet assigned.
            CopyCommand(m_cmd);
        }

        protected CDtAbstractDaoCommand(bool isTransaction, string commandText)
            : this(isTransaction)
        {
            // Null, empty or whitespace text keeps the value from CommandText; for example "  "
            // leaves it unchanged.
            if (false == String.IsNullOrWhiteSpace(commandText))
            {
                m_cmd.CommandText = commandText;
            }
        }

        public abstract string CommandText { get; }

        protected long DbFileLength()
        {
            if (m_ctl != null)
            {
                return m_ctl.DbFileLength();
            }
            return -1;
        }

        protected string DbName
        {
            get
            {
                return ((m_ctl != null) ? m_ctl.Name : "");
            }
        }

        /// <summary>
        /// クローン作成
        /// </summary>
        public virtual CDtAbstractDaoCommand<TResult> Clone()
        {
            // MemberwiseClone copies references, so the clone shares m_cmd, m_dcmd and m_ctl with
            // this instance, and disposing either one disposes the shared DbCommand.
            CDtAbstractDaoCommand<TResult> res = (CDtAbstractDaoCommand<TResult>)MemberwiseClone();
            // The copied delegate still targets the original object, so it is rebound to the
            // clone's own runner.
            if (m_isTransaction)
            {
                res.m_daoExecute = res.ExecuteTransaction;
            }
            else
            {
                res.m_daoExecute = res.ExecuteNotTran;
            }

            return res;
        }

        protected override object OverrideClone()
        {
            return Clone();
        }

        /// <summary>
        /// Paramator情報をCommandにCopyする
        /// </summary>
        protected virtual void CopyCommand(DbCommand cmd)
        {
        }

        TResult IDtDaoExecute<TResult>.Execute(CDtDaoController ctl)
        {
            return Execute(ctl);
        }

        object IDtDaoExecute.Execute(CDtDaoController ctl)
        {
            return Execute(ctl);
        }

        /// <summary>
        /// Sealed so the typed, untyped and base-class entry points all end in the same Execute.
        /// </summary>
        protected sealed override object OverrideExecute(CDtDaoController ctl)
        {
            return Execute(ctl);
        }

        /// <summary>
        /// Throws on a null controller; otherwise the controller hands m_daoExecute to its
        /// connecter, which locks, opens the connection, calls it and closes it.
        /// </summary>
        protected internal virtual TResult Execute(CDtDaoController ctl)
        {
            if (ctl == null)
                throw new ArgumentNullException("ctl");

            m_ctl = ctl;

            return m_ctl.Execute<TResult>(m_daoExecute);
        }

        protected TResult ExecuteTransaction(DbConnection con)
        {
            if (con == null)
                throw new ArgumentNullException("con");

            TResult res = default(TResult);
            // If ExecuteInnerTran throws, Commit is skipped and the transaction is disposed
            // uncommitted, which in ADO.NET rolls it back; a returned negative count is still
            // committed.
            using (var tran = con.BeginTransaction(IsolationLevel.ReadCommitted))
            {
                res = ExecuteInnerTran(con);

                tran.Commit();
            }
            return res;
        }

        protected TResult ExecuteNotTran(DbConnection con)
        {
            return ExecuteInnerTran(con);
        }

        protected internal virtual TResult ExecuteInnerTran(DbConnection con)
        {
            // Attaches the connection only for this call; disposing the wrapper detaches it even
            // on an exception, so the reused command holds no connection the connecter later
            // closes.
            using (ConnectedCommand(con))
            {
                try
                {
                    return ExecuteDb(m_cmd);
                }
                catch (DbException)
                {
                    s_log.LogError(m_cmd.CommandText);
                    throw;
                }
            }
        }

        /// <summary>
        /// Called with the connection already attached and any transaction already begun.
        /// </summary>
        protected internal abstract TResult ExecuteDb(DbCommand cmd);

        protected internal virtual DisposableCommand ConnectedCommand(DbConnection con)
        {
            this.m_cmd.Connection = con;
            return m_dcmd;
        }

        /// <summary>
        /// ネストのExecuteTran
        /// </summary>
        protected TR InternalExecuteInnerCmd<TR>(DbConnection con, CDtAbstractDaoCommand<TR> cmd)
        {
            // Runs a nested command on the caller's open connection, so it joins a transaction
            // begun here and skips the controller's lock and open/close; it inherits m_ctl so its
            // DbName and LastInsertRowId work.
            if (cmd == null)
                throw new ArgumentNullException("cmd");

            cmd.m_ctl = m_ctl;
            return cmd.ExecuteInnerTran(con);
        }
        /// <summary>
        /// Same as the overload above, for the two-parameter command form.
        /// </summary>
        protected TR InternalExecuteInnerCmd<TP, TR>(DbConnection con, CDtAbstractDaoCommand<TP, TR> cmd)
        {
            if (cmd == null)
                throw new ArgumentNullException("cmd");
            
            cmd.m_ctl = m_ctl;
            return cmd.ExecuteInnerTran(con);
        }
        /// <summary>
        /// Same again, for the three-parameter command form with a list type.
        /// </summary>
        protected TR InternalExecuteInnerCmd<TL, TP, TR>(DbConnection con, CDtAbstractDaoCommand<TL, TP, TR> cmd)
            where TL : System.Collections.Generic.IList<TP>
        {
            if (cmd == null)
                throw new ArgumentNullException("cmd");
            
            cmd.m_ctl = m_ctl;
            return cmd.ExecuteInnerTran(con);
        }

        /// <summary>
        /// Attaches a nested command to con and returns its wrapper; dispose it, for example with
        /// using, to detach it, and run it meanwhile through InternalExecuteParam.
        /// </summary>
        protected CDtAbstractDaoCommand<TR>.DisposableCommand InternalConnectedCmd<TR>(DbConnection con, CDtAbstractDaoCommand<TR> cmd)
        {
            if (cmd == null)
                throw new ArgumentNullException("cmd");

            cmd.m_ctl = m_ctl;
            return cmd.ConnectedCommand(con);
        }
        protected CDtAbstractDaoCommand<TR>.DisposableCommand InternalConnectedCmd<TP, TR>(DbConnection con, CDtAbstractDaoCommand<TP, TR> cmd)
        {
            if (cmd == null)
                throw new ArgumentNullException("cmd");

            cmd.m_ctl = m_ctl;
            return cmd.ConnectedCommand(con);
        }
        protected CDtAbstractDaoCommand<TR>.DisposableCommand InternalConnectedCmd<TL, TP, TR>(DbConnection con, CDtAbstractDaoCommand<TL, TP, TR> cmd)
            where TL : System.Collections.Generic.IList<TP>
        {
            if (cmd == null)
                throw new ArgumentNullException("cmd");
            
            cmd.m_ctl = m_ctl;
            return cmd.ConnectedCommand(con);
        }

        /// <summary>
        /// Runs the nested command's own m_cmd without attaching a connection, so the precondition
        /// is a prior InternalConnectedCmd; a DbException is logged with the nested SQL text and
        /// rethrown.
        /// </summary>
        protected TR InternalExecuteParam<TR>(CDtAbstractDaoCommand<TR> cmd)
        {
            if (cmd == null)
                throw new ArgumentNullException("cmd");

            try
            {
                cmd.m_ctl = m_ctl;
                return cmd.ExecuteDb(cmd.m_cmd);
            }
            catch (DbException)
            {
                s_log.LogError(cmd.m_cmd.CommandText);
                throw;
            }
        }

        /// <summary>
        /// Hands the call to the nested command's own overload, so that command's type decides how
        /// it runs.
        /// </summary>
        protected virtual TR InternalExecuteParam<TP, TR>(CDtAbstractDaoCommand<TP, TR> cmd)
        {
            if (cmd == null)
                throw new ArgumentNullException("cmd");
            
            cmd.m_ctl = m_ctl;
            return cmd.InternalExecuteParam<TP, TR>(cmd);
        }

        protected virtual TR InternalExecuteParam<TL, TP, TR>(CDtAbstractDaoCommand<TL, TP, TR> cmd)
            where TL : System.Collections.Generic.IList<TP>
        {
            if (cmd == null)
                throw new ArgumentNullException("cmd");
            
            cmd.m_ctl = m_ctl;
            return cmd.InternalExecuteParam<TL, TP, TR>(cmd);
        }

        /// <summary>
        /// Disposing clears only the connection link and never the command, so one command can be
        /// attached and detached many times.
        /// </summary>
        protected internal class DisposableCommand : IDisposable
        {
            private DbCommand m_cmd;
            internal DisposableCommand(DbCommand cmd)
            {
                m_cmd = cmd;
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            protected virtual void Dispose(bool disposing)
            {
                if(disposing)
                {
                    this.m_cmd.Connection = null;
                }
            }
        }

        protected void ParameterAdd(string parameterName, DbType parameterType)
        {
            CDtDaoController.ParameterAdd(m_cmd, parameterName, parameterType);
        }

        protected void ParameterAdd(string parameterName, DbType parameterType, int parameterSize)
        {
            CDtDaoController.ParameterAdd(m_cmd, parameterName, parameterType, parameterSize);
        }

        protected void ParameterAdd(string parameterName, DbType parameterType, int parameterSize, string sourceColumn)
        {
            CDtDaoController.ParameterAdd(m_cmd, parameterName, parameterType, parameterSize, sourceColumn);
        }

        /// <summary>
        /// The name must have been added with ParameterAdd first; the value stays on the shared
        /// m_cmd across executions until it is replaced.
        /// </summary>
        protected void SetParameters(string parameterName, object value)
        {
            m_cmd.Parameters[parameterName].Value = value;
        }

        protected long LastInsertRowId()
        {
            if (m_ctl != null)
            {
                return m_ctl.LastInsertRowId();
            }
            return -1;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Disposes the DbCommand, which clones share.
                m_cmd.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// 内部でExecuteNonQuery()を実行処理を行う
    /// </summary>
    public abstract class CDtDaoCommandMultiNonQuery : CDtAbstractDaoCommand<Int32>
    {
        protected CDtDaoCommandMultiNonQuery(bool isTransaction)
            : base(isTransaction)
        {
        }

        /// <summary>
        /// Called on every execution; each returned command runs on this command's connection and
        /// inside its transaction.
        /// </summary>
        public abstract CDtDaoCommandNonQuery[] Commands();
       
        /// <summary>
        /// CommandText使いません
        /// </summary>
        public sealed override string CommandText
        {
            get
            {
                 // Empty because this object's own m_cmd is never executed.
                 return "";   
            }
        }

        /// <summary>
        /// Sums row counts in order; for example, counts 2 then 3 give 5, and 2 then -1 give -1 at
        /// once, with the first command already applied.
        /// </summary>
        protected internal sealed override int ExecuteInnerTran(DbConnection con)
        {
            int result = 0;
            foreach (CDtDaoCommandNonQuery cmd in Commands())
            {
                int resultch = InternalExecuteInnerCmd(con, cmd);
                if (resultch < 0)
                {
                    return -1;
                }
                result += resultch;
            }
            return result;
        }

        /// <summary>
        /// ExecuteInnerTranで使っているのでこちらは使用しない
        /// </summary>
        protected internal override int ExecuteDb(DbCommand cmd)
        {
            // Not reached from ExecuteInnerTran, because that override is sealed and does not call
            // it.
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// ExecuteNonQuery()を使用する
    /// </summary>
    public abstract class CDtDaoCommandNonQuery : CDtAbstractDaoCommand<int>
    {
        protected CDtDaoCommandNonQuery(bool isTransaction)
            : base(isTransaction)
        {
        }

        /// <summary>
        /// Returns the count that ExecuteNonQuery reports for the statement.
        /// </summary>
        protected internal sealed override int ExecuteDb(DbCommand cmd)
        {
            if (cmd == null)
                throw new ArgumentNullException("cmd");

            return cmd.ExecuteNonQuery();
        }
    }
}
