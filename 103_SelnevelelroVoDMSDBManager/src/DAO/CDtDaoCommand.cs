/*
 * Root type for all DAO commands: both Execute routes go to OverrideExecute and Clone goes to
 * OverrideClone, and each throws NotImplementedException unless a subclass overrides it. Dispose
 * follows the usual pattern with an empty Dispose(bool) for subclasses to extend.
 */
using System;

namespace Selnevel.elroVo.DMS.DBManager.DAO
{
    /// <summary>
    /// DBアクセス用のコマンドクラスのインターフェース。
    /// DBコネクタにコマンドを発行するのに必要。
    /// </summary>
    public class CDtDaoCommand : IDtDaoExecute, ICloneable, IDisposable
    {
        protected CDtDaoCommand() { }

        /// <summary>
        /// Protected internal so the controller's untyped Execute can call it directly.
        /// </summary>
        protected internal object Execute(CDtDaoController ctl)
        {
            return OverrideExecute(ctl);
        }

        object IDtDaoExecute.Execute(CDtDaoController ctl)
        {
            return OverrideExecute(ctl);
        }

        public object Clone()
        {
            return OverrideClone();
        }

        protected virtual object OverrideExecute(CDtDaoController ctl)
        {
            throw new System.NotImplementedException("must override this method");
        }

        protected virtual object OverrideClone()
        {
            throw new System.NotImplementedException("must override this method");
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
