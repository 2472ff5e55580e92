/*
 * Restricts the document refresh to rows whose S_FileLeafName is null. It reuses Read from
 * CDtUpdateAllDocSColumn and replaces only the query text.
 */
using System.Linq;
using System.Text;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;
using System.Data.Common;

namespace Selnevel.elroVo.DMS.DBManager.DAO.SMB
{
    /// <summary>
    /// [cClass]
    /// [概  要] 管理情報の設定を更新するDbCommandの取得クラス。
    /// [責  務] 属性情報を更新するSQLを組み立てる。
    /// </summary>
    public class CDtUpdateNullDocSColumn : CDtUpdateAllDocSColumn
    {
        #region SQL文定義

        /// <summary>コマンド</summary>
        public override string CommandText
        {
            get
            {
                return COMMAND;
            }
        }

        /// <summary>SQL</summary>
        private static readonly string COMMAND = DaoUtility.IS_NULL(DaoUtility.WHERE(DaoUtility.FROM(
            DaoUtility.SELECT(new StringBuilder())
            .Append(CDtCreateDocTable.Columns.DocumentId).Append(",").Append(CDtCreateDocTable.Columns.FileLeafName).Append(",")
            .Append(CDtCreateDocTable.Columns.FileExtension)
            ).Append("Document")).Append(CDtCreateDocTable.Columns.S_FileLeafName)).ToString();
        #endregion
    }
}
