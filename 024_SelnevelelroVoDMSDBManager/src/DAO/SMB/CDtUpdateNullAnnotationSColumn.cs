/*
 * Narrows the annotation refresh to rows that still lack a search value. It keeps the behaviour
 * inherited from CDtUpdateAllAnnotationSColumn and replaces only the query.
 */
using System.Text;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;

namespace Selnevel.elroVo.DMS.DBManager.DAO.SMB {
    /// <summary>
    /// [cClass]
    /// [概  要] 管理情報の設定を更新するDbCommandの取得クラス。
    /// [責  務] 属性情報を更新するSQLを組み立てる。
    /// </summary>
    public class CDtUpdateNullAnnotationSColumn : CDtUpdateAllAnnotationSColumn {
        #region SQL文定義

        /// <summary>コマンド</summary>
        public override string CommandText {
            get {
                return COMMAND;
            }
        }

        /// <summary>SQL</summary>
        private static readonly string COMMAND = DaoUtility.IS_NULL(
            DaoUtility.AND(DaoUtility.NOT_NULL(
            DaoUtility.WHERE(DaoUtility.FROM(
            DaoUtility.SELECT(new StringBuilder())
            .Append(CDtCreateAnnotationTable.Columns.DocumentId).Append(",").Append(CDtCreateAnnotationTable.Columns.Num).Append(",")
            .Append(CDtCreateAnnotationTable.Columns.Annotation)
            ).Append("Annotation")).Append(CDtCreateAnnotationTable.Columns.Annotation))).Append(CDtCreateAnnotationTable.Columns.S_Annotation)).ToString();
        #endregion
    }
}
