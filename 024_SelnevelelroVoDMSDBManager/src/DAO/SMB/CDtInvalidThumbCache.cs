using Selnevel.elroVo.DMS.DBManager.DAO.SMB;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;
using System.Linq;
using System.Text;

namespace Selnevel.elroVo.DMS.DBManager.DAO.SMB
{
    /// <summary>
    /// サムネイルキャッシュを無効とする
    /// </summary>
    public class CDtInvalidThumbCache : CDtDaoCommandNonQuery
    {
        /// <summary>キャッシュを無効にするコマンド.</summary>
        private static readonly string COMMAND = DaoUtility.DELETE(
                  DaoUtility.WHERE(
                      DaoUtility.UPDATE_SET(new StringBuilder(), "Document")
                                  .Append(CDtCreateDocTable.Columns.ExtendedInfoState).Append("=").Append(CDtCreateDocTable.Columns.ExtendedInfoState).Append("|").Append(2L)).Append(CDtCreateDocTable.Columns.ExtendedInfoState).Append("=").Append(65536L).Append(";")
              , "Thumbnail").Append(";").ToString();
        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public CDtInvalidThumbCache() : base(false) { }

        /// <summary>
        ///  <see cref="CommandText"/> を取得する.
        /// </summary>
        /// <value><see cref="CommandText"/></value>
        public override string CommandText { get { return COMMAND; } }
    }
}
