/*
 * Empties the TempDocument and TempFolder work tables in one command that takes no parameters.
 */
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;

namespace Selnevel.elroVo.DMS.DBManager.DAO.DMConvert
{
    /// <summary>
    /// ドキュメント作成テンポラリ削除
    /// </summary>
    public class CDtDeleteTemp : CDtDaoCommandNonQuery
    {
        #region Constructor
        /// <summary>
        /// ドキュメント作成テンポラリ削除クラスのインスタンスを初期化します。
        /// </summary>
        public CDtDeleteTemp()
            : base(false)
        {
        }
        #endregion

        #region Property
        /// <summary>
        /// SQL文を返します
        /// </summary>
        public override string CommandText
        {
            get { return COMMAND; }
        }
        #endregion

        #region Private Method
        /// <summary>
        /// Holds two DELETE statements in a single string, each ended by a semicolon: TempDocument
        /// is cleared first, then TempFolder.
        /// </summary>
        private static readonly string COMMAND = DaoUtility.DELETE(DaoUtility.DELETE(new System.Text.StringBuilder(), "TempDocument").Append(";"), "TempFolder").Append(";").ToString();
        #endregion
    }
}
