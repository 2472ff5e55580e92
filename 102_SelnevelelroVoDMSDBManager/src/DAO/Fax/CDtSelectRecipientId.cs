/*
 * Looks up the id of a fax recipient row that matches name, number, company, department and
 * protocol. The SQL is not fixed: the static SetCommand builds it for one entry of a
 * CDtDbmItemInfo and stores it in static fields, together with two flags that record whether that
 * entry's company and department were empty. CommandText, CreateParameters and SetDbParameters all
 * read that shared state, so SetCommand must run for the same entry before the query is prepared
 * and executed. The Param values for company and department must also agree with those flags. Read
 * returns the id from the first result row, or null.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;
using Selnevel.elroVo.DMS.DBManager.Fax;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.DMS.Utility.Def;

namespace Selnevel.elroVo.DMS.DBManager.DAO.Fax
{
    /// <summary>
    /// Recipientテーブルの検索（受信者IDを返す）クラス
    /// </summary>
    public class CDtSelectRecipientId : CDtDaoCommandQuery<CDtSelectRecipientId.Param, long?>
    {
        #region フィールド
        /// <summary>パラメータのデータ型が格納されているリスト</summary>
        private static readonly DbType[] COLUMNES_TYPE = CDtCreateRecipientTable.COLUMNES_TYPE;
        /// <summary>データベースアクセスに使用するコマンド</summary>
        private static string s_command = string.Empty;
        /// <summary>受信社名が未設定か</summary>
        private static bool s_isCompanyNull = false;
        /// <summary>受信部署が未設定か</summary>
        private static bool s_isDepartmentNull = false;
        #endregion

        #region クラス定義
        /// <summary>
        /// 検索条件
        /// </summary>
        /// <history>
        /// 2015/09/18 新規作成
        /// </history>
        public class Param
        {
            /// <summary>受信者</summary>
            public string RecipientName { get; set; }
            /// <summary>電話番号</summary>
            public string RecipientNumber { get; set; }
            /// <summary>受信会社名</summary>
            public string RecipientCompany { get; set; }
            /// <summary>受信部門名</summary>
            public string RecipientDepartment { get; set; }
            /// <summary>プロトコル</summary>
            public int RecipientProtocol { get; set; }
        };
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <history>
        /// 2015/09/08 新規作成
        /// </history>
        public CDtSelectRecipientId() : base(false)
        {
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// データベースアクセスに使用するコマンド
        /// </summary>
        /// <history>
        /// 2015/09/08 新規作成
        /// </history>
        public override string CommandText
        {
            // Returns whatever the most recent SetCommand call stored; before any call it is an
            // empty string, and because the field is static every instance sees the same text.
            get { return s_command;}
        }
        #endregion

        #region メソッド
        /// <summary>
        /// クエリ文作成
        /// </summary>
        /// <param name="i_itemInfo">送信情報（ファイル情報）</param>
        /// <param name="i_index">保管対象のindex</param>
        /// <history>
        /// 2015/09/08 新規作成
        /// </history>
        internal static void SetCommand(CDtDbmItemInfo i_itemInfo, int i_index)
        {
            // クエリ文作成
            StringBuilder sb = new StringBuilder();

            // SELECT [Recipient_id]
            // FROM [Recipient]
            // WHERE [Recipient_Name] = 'TestNAME1'
            // AND   [Recipient_Number]  = '1234567890' 
            // AND   [Recipient_Company]  = 'TestCompany' 
            // AND   [Recipient_Department]  = 'TestDepartment' 
            // AND [Recipient_Protocol] = 1 
            DaoUtility.AND(DaoUtility.WHERE(
                DaoUtility.FROM(DaoUtility.SELECT(sb).Append(CDtCreateRecipientTable.Columns.FaxRecipientId))
                .Append(CDtCreateRecipientTable.TABLE_NAME))
                .Append(CDtCreateRecipientTable.Columns.FaxRecipientName)
                    .Append(CDtTokenCharacter.EQUAL).Append(CDtTokenCharacter.PARAMETER)
                    .Append(CDtCreateRecipientTable.Columns.FaxRecipientName))
                    .Append(CDtCreateRecipientTable.Columns.FaxRecipientNumber);

            // 受信者電話番号をセット
            sb.Append(CDtTokenCharacter.EQUAL).Append(CDtTokenCharacter.PARAMETER)
                .Append(CDtCreateRecipientTable.Columns.FaxRecipientNumber);

            // 受信会社名
            DaoUtility.AND(sb).Append(CDtCreateRecipientTable.Columns.FaxRecipientCompany);

            // 受信会社名がnullの場合
            if (string.IsNullOrEmpty(i_itemInfo.FaxRecipientCompanyList[i_index]))
            {
                // A null or empty company is written as a null test instead of a placeholder,
                // because in SQL an equality comparison with NULL matches no row; an empty string
                // is treated the same as null here.
                DaoUtility.IS_NULL(sb);
                // Remembered so that CreateParameters and SetDbParameters leave the company
                // parameter out, keeping the number of parameters equal to the number of
                // placeholders in the text.
                s_isCompanyNull = true;
            }
            else
            {
                // 受信会社名をセット
                sb.Append(CDtTokenCharacter.EQUAL).Append(CDtTokenCharacter.PARAMETER)
                    .Append(CDtCreateRecipientTable.Columns.FaxRecipientCompany);

                // Reset on every call; otherwise an earlier entry without a company would keep
                // suppressing a parameter that this SQL now expects.
                s_isCompanyNull = false;
            }

            // The department condition follows the same pattern as the company one: a null test
            // when empty, otherwise a named placeholder.
            DaoUtility.AND(sb).Append(CDtCreateRecipientTable.Columns.FaxRecipientDepartment);

            // 受信部署はnullの場合
            if (string.IsNullOrEmpty(i_itemInfo.FaxRecipientDepartmentList[i_index]))
            {
                // Null or empty department is matched with the null test, as for the company.
                DaoUtility.IS_NULL(sb);
                // Read by CreateParameters and SetDbParameters to skip the department parameter.
                s_isDepartmentNull = true;
            }
            else
            {
                // 受信部署をセット
                sb.Append(CDtTokenCharacter.EQUAL).Append(CDtTokenCharacter.PARAMETER)
                    .Append(CDtCreateRecipientTable.Columns.FaxRecipientDepartment);

                // Cleared explicitly so a previous call's value cannot leak into this command.
                s_isDepartmentNull = false;
            }

            // 送信プロトコル
            DaoUtility.AND(sb).Append(CDtCreateRecipientTable.Columns.FaxRecipientProtocol)
                .Append(CDtTokenCharacter.EQUAL).Append(CDtTokenCharacter.PARAMETER)
                .Append(CDtCreateRecipientTable.Columns.FaxRecipientProtocol);

            // Replaces the shared command text; the two flags set above belong to this text, so a
            // later SetCommand for another entry changes all three together.
            s_command = sb.ToString();
        }

        /// <summary>
        /// パラメータ（検索条件）を作成
        /// </summary>
        /// <returns>パラメータ</returns>
        /// <history>
        /// 2015/09/08 新規作成
        /// </history>
        protected override Param NewParameters()
        {
            // A fresh, empty search condition for the base class to fill.
            return new Param();
        }

        /// <summary>
        /// データベースアクセスに使用するパラメータの生成とパラメータ名の設定を行う
        /// </summary>
        /// <history>
        /// 2015/09/08 新規作成
        /// </history>
        protected override void CreateParameters()
        {
            // パラメータの名称を定義
            // 受信者名
            ParameterAdd(CDtTokenCharacter.PARAMETER + CDtCreateRecipientTable.Columns.FaxRecipientName, COLUMNES_TYPE[2]);
            // 電話番号
            ParameterAdd(CDtTokenCharacter.PARAMETER + CDtCreateRecipientTable.Columns.FaxRecipientNumber, COLUMNES_TYPE[1]);

            // 会社名
            if (!s_isCompanyNull)
            {
                // Added only when SetCommand wrote a company placeholder. Parameters are added in
                // the order their placeholders appear: name, number, company, department,
                // protocol.
                ParameterAdd(CDtTokenCharacter.PARAMETER + CDtCreateRecipientTable.Columns.FaxRecipientCompany, COLUMNES_TYPE[3]);
            }
            // 部署名
            if (!s_isDepartmentNull)
            {
                // Added only when SetCommand wrote a department placeholder.
                ParameterAdd(CDtTokenCharacter.PARAMETER + CDtCreateRecipientTable.Columns.FaxRecipientDepartment, COLUMNES_TYPE[4]);
            }
            // プロトコル
            ParameterAdd(CDtTokenCharacter.PARAMETER + CDtCreateRecipientTable.Columns.FaxRecipientProtocol, COLUMNES_TYPE[5]);
        }

        /// <summary>
        /// パラメータ（検索条件）設定
        /// </summary>
        /// <param name="dbParameters">パラメータの配列</param>
        /// <param name="parameters">パラメータ（検索条件）</param>
        /// <exception cref="ArgumentNullException">パラメータ（検索条件）がnullの場合</exception>
        /// <history>
        /// 2015/09/08 新規作成
        /// </history>
        protected override void SetDbParameters(DbParameterCollection dbParameters, Param parameters)
        {
            // Both arguments are required; either being null stops before any parameter is
            // touched.
            if (dbParameters == null)
            {
                throw new ArgumentNullException("dbParameters");
            }
            if (parameters == null)
            {
                throw new ArgumentNullException("parameters");
            }

            // The index advances only for parameters that exist. With the company empty, the
            // department value goes to position 2 instead of 3 and the protocol to 3 instead of 4.
            // This relies on CreateParameters having used the same flags.
            int index = 0;
            // 受信者名
            dbParameters[index++].Value = parameters.RecipientName;
            // 電話番号
            dbParameters[index++].Value = parameters.RecipientNumber;
            // 会社名
            if (!s_isCompanyNull)
            {
                dbParameters[index++].Value = parameters.RecipientCompany;
            }
            // 部署名
            if (!s_isDepartmentNull)
            {
                dbParameters[index++].Value = parameters.RecipientDepartment;
            }
            // プロトコル
            dbParameters[index++].Value = parameters.RecipientProtocol;
        }

        /// <summary>
        /// レコードの読み取り
        /// </summary>
        /// <param name="r">リーダ</param>
        /// <returns>受信者ID</returns>
        /// <exception cref="ArgumentNullException">リーダがnullの場合</exception>
        /// <history>
        /// 2015/09/08 新規作成
        /// </history>
        protected override long? Read(DbDataReader r)
        {
            // A reader is required; null is rejected at once.
            if (r == null)
            {
                throw new ArgumentNullException("r");
            }

            // Only the first row is examined; if several recipients match, the remaining rows are
            // ignored.
            if ((true == r.Read()) && (r.IsDBNull(0) == false))
            {
                // The id is read as a 64-bit integer from column 0, the only selected column.
                return r.GetInt64(0);
            }
            // An empty result and a NULL id both give null.
            return null;
        }
        #endregion
    }
}
