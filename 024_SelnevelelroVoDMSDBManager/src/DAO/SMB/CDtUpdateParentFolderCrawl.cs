/*
 * Sets or clears CrawlState bits on the folder row identified by EncodedAbsLocation. CreateQuery
 * produces the SQL up front from one of two format templates, where {0} is the table, {1} the bit
 * value and {2} the location. The finished text goes to the public constructor, so the command
 * carries no DB parameters and CommandText stays empty. CDtDAOCmdUtility calls it, choosing the
 * bit from a settings file's name.
 */
using Selnevel.elroVo.DMS.DBManager.DAO.SMB;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;
using System;
using System.Linq;
using System.Text;

namespace Selnevel.elroVo.DMS.DBManager.DAO.SMB
{
    /// <summary>
    /// CrawlStateの更新を行う.
    /// </summary>
    public class CDtUpdateParentFolderCrawl : CDtDaoCommandNonQuery<CDtUpdateParentFolderCrawl.Param>
    {
        /// <summary>ビットをオンにするコマンド発行.</summary>
        private static readonly string BIT_ON_COMMAND = DaoUtility.WHERE(DaoUtility.UPDATE_SET(new StringBuilder(), "{0}").
             Append(CDtCreateFolderTable.Columns.CrawlState).
             Append("=").Append(CDtCreateFolderTable.Columns.CrawlState)
             .Append("|").Append("{1}")).Append(CDtCreateFolderTable.Columns.EncodedAbsLocation).Append(" = ").Append("\"" + "{2}" + "\"").ToString();

        /// <summary>ビットをオフにする命令を発行.</summary>
        private static readonly string BIT_OFF_COMMAND = DaoUtility.WHERE(DaoUtility.UPDATE_SET(new StringBuilder(), "{0}").
            Append(CDtCreateFolderTable.Columns.CrawlState).
            Append("=").Append(CDtCreateFolderTable.Columns.CrawlState)
            .Append("&").Append("~{1}")).Append(CDtCreateFolderTable.Columns.EncodedAbsLocation).Append(" = ").Append("\"" + "{2}" + "\"").ToString();

        /// <summary>デフォルトテーブル、日本語回避策の文字列回避、動的な問い合わせがFolderのみ.</summary>
        private const string DEFAULT_TABLE_NAME = "Folder";
        /// <summary>
        /// コンストラクタ.
        /// </summary>
        private CDtUpdateParentFolderCrawl() : base(false) { }

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="i_command">指定のフォーマット.</param>
        public CDtUpdateParentFolderCrawl(string i_command) : base(false, i_command) { }

        /// <summary>
        ///  <see cref="CommandText"/> を取得する.
        /// </summary>
        /// <value><see cref="CommandText"/></value>
        public override string CommandText { get { return string.Empty; } }

        /// <summary>
        /// レコードにあるCrawlStateを変更する、問い合わせコマンドを作成する<br />
        /// Bit指定は、呼び出しメソッド側で行なう
        /// </summary>
        /// <param name="isBitOn">Bitの ON / OFF を指定する</param>
        /// <param name="encodedAbsLocation">EncodedAbsLocation</param>
        /// <param name="crawlState">変更する CrawlState</param>
        /// <param name="tableName">テーブル名</param>
        /// <returns>問い合わせ文.</returns>
        public static string CreateQuery(bool isBitOn, string encodedAbsLocation, int crawlState, string tableName)
        {
            // Doubling double quotes keeps the location inside the "{2}" literal. A null location
            // passes through and formats as an empty string.
            string location = encodedAbsLocation == null ? encodedAbsLocation : encodedAbsLocation.Replace("\"", "\"\"");

            if (isBitOn)
            {

                // ON ORs the bit in: with crawlState 4, a row holding 1 becomes 5, and a row
                // already holding 5 stays 5. InvariantCulture keeps the number free of
                // culture-specific formatting.
                return string.Format(System.Globalization.CultureInfo.InvariantCulture, BIT_ON_COMMAND, tableName, crawlState, location);

            }
            else
            {

                // OFF ANDs with the complement: with crawlState 4, a row holding 5 becomes 1, and
                // a row holding 1 stays 1.
                return string.Format(System.Globalization.CultureInfo.InvariantCulture, BIT_OFF_COMMAND, tableName, crawlState, location);
            }
        }

        /// <summary>
        /// Shorthand for the four-argument overload that targets the default Folder table.
        /// </summary>
        public static string CreateQuery(bool isBitOn, string encodedAbsLocation, int crawlState)
        {
            return CreateQuery(isBitOn, encodedAbsLocation, crawlState, DEFAULT_TABLE_NAME);
        }
        /// <summary>
        /// <see cref="CDtUpdateParentFolderCrawl.Param"/>のnew.
        /// </summary>
        /// <returns><see cref="CDtUpdateParentFolderCrawl.Param"/>がNewされます.</returns>
        protected override CDtUpdateParentFolderCrawl.Param NewParameters()
        {
            // Param has no members, so the returned object carries no values; SetDbParameters has
            // nothing to bind.
            return new CDtUpdateParentFolderCrawl.Param();
        }

        /// <summary>
        /// パラメータ作成.
        /// </summary>
        protected override void CreateParameters()
        {
            //Parameterを持たない
        }

        /// <summary>
        /// パラメータセット.
        /// </summary>
        /// <param name="dbParameters">パラメータコレクション.</param>
        /// <param name="parameters">パラメータ.</param>
        protected override void SetDbParameters(System.Data.Common.DbParameterCollection dbParameters, CDtUpdateParentFolderCrawl.Param parameters)
        {
            //パラメータ作成してないので、問題ない
        }

        /// <summary>
        ///  パラメータ.
        /// </summary>
        public class Param
        {
        }
    }
}
