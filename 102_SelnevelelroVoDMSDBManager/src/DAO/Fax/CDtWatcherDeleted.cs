/*
 * Takes the deleted file's path through Param but runs no SQL and never uses the connection.
 * ExecuteInnerTran returns -1 on every call, the same value CDtWatcherCreated returns when it
 * records nothing.
 */
using System.IO;
using Selnevel.elroVo.DMS.DBManager.Fax;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.Utility.DBManager.Fax;

namespace Selnevel.elroVo.DMS.DBManager.DAO.Fax
{
    /// <summary>
    /// FAX受信ファイルの削除を検知した場合のDAOです。
    /// 受信ファイルの削除を検知した場合はキャビネットの移動として扱うためDBは操作しません。
    /// </summary>
    public class CDtWatcherDeleted : AbstractDaoSql<CDtWatcherDeleted.Param, int>
    {
        public CDtWatcherDeleted()
            :
            base(false)
        {
        }

        protected override Param NewParameters()
        {
            return new Param();
        }

        public class Param
        {
            public string Path { get; set; }
        }

        protected internal override int ExecuteInnerTran(System.Data.Common.DbConnection con)
        {
            return -1;
        }
    }
}
