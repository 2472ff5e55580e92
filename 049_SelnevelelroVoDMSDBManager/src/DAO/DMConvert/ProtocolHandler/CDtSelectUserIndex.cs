/*
 * Collects the user index entries of one document into a dictionary that replaces
 * Parameters.UserIndexes. SetDbParameters supplies DocumentId, and Read walks every row. For each
 * row it turns the type name in column 1 into a Type through
 * CDtCommonFunctions.GetTypeFromTypeName. It then converts the stored text value to that type with
 * CDtDbmUtility.ConvertStringToItemPropertyValue. The int result is the number of entries kept,
 * not the number of rows read.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Collections.Generic;

using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.Utility;

namespace Selnevel.elroVo.DMS.DBManager.DAO.DMConvert.ProtocolHandler
{
    using DaoUtility = Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL.DaoUtility;

    /// <summary>
    /// ユーザインデックスを取得する SQL。
    /// </summary>
    public class CDtSelectUserIndex : CDtDaoCommandQuery<CDtCmdSelect.OutParam, int>
    {
        // コマンド
        static readonly string COMMAND = DaoUtility.WHERE(
                                          DaoUtility.FROM(
                                           DaoUtility.SELECT(new StringBuilder())
                                                     .Append("e.").Append("Key")
                                              .Append(",").Append("e.").Append("Type")
                                              .Append(",").Append("e.").Append("Value")
                                            ).Append("UserIndex").Append(" e")
                                         ).Append("e.").Append("DocumentId").Append("=@").Append("DocumentId").ToString();

        /// <summary>
        /// <see cref="CDtSelectUserIndex"/> の新しいインスタンスを初期化する。
        /// </summary>
        public CDtSelectUserIndex() : base(false) { }

        /// <summary>
        /// 発行するコマンドテキストを取得する。
        /// </summary>
        override public string CommandText
        {
            // The text is built once at type initialization and shared by all instances.
            get { return COMMAND; }
        }

        protected override CDtCmdSelect.OutParam NewParameters()
        {
            return null;
        }

        /// <summary>
        /// パラメータを作成する。
        /// </summary>
        protected override void CreateParameters()
        {
            // WHERE文で使用するパラメータ
            ParameterAdd("@DocumentId", System.Data.DbType.Int64);
        }

        /// <summary>
        /// SQLパラメータにデータを設定する。
        /// </summary>
        /// <param name="dbParameters">設定先のSQLパラメータ。</param>
        /// <param name="parameters">設定するデータ。</param>
        protected override void SetDbParameters(DbParameterCollection dbParameters, CDtCmdSelect.OutParam parameters)
        {
            // When either argument is null nothing is assigned and the parameter keeps its
            // previous value.
            if (dbParameters == null) return;
            if (parameters == null) return;

            // WHERE文で使用するパラメータを変更する
            dbParameters[0].Value = parameters.DocumentId.Value;
        }

        /// <summary>
        /// 取得データの取得処理を実行する。
        /// </summary>
        /// <param name="r">取得データ。</param>
        /// <returns>読み込んだ数。</returns>
        protected override int Read(DbDataReader r)
        {
            if (r == null) throw new ArgumentNullException("r");

            Dictionary<string, object> userIndexes = new Dictionary<string, object>();

            // 取得データ分ループ
            while (r.Read())
            {
                // ユーザインデックスのKEY
                string key = r.GetString(0);

                // ユーザインデックスの型
                string tmpType = r.GetString(1);

                // Rows with an empty type name are skipped entirely and add no entry, so three
                // rows where one has an empty Type give a count of 2.
                if (!string.IsNullOrEmpty(tmpType))
                {
                    Type type = CDtCommonFunctions.GetTypeFromTypeName(tmpType);

                    // ユーザインデックスの値
                    object value = null;

                    // A NULL value column still adds the key, mapped to null; a key repeated
                    // within the document would make Dictionary.Add throw ArgumentException.
                    if (!r.IsDBNull(2))
                    {
                        value = CDtDbmUtility.ConvertStringToItemPropertyValue(r.GetString(2), type);
                    }

                    // 返却パラメータに値を入れて返す
                    userIndexes.Add(key, value);
                }
            }

            // The dictionary is replaced even when no row qualifies, so an unmatched document ends
            // with an empty dictionary and a result of 0.
            Parameters.UserIndexes = userIndexes;

            return userIndexes.Count;
        }
    }
}
