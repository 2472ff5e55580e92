/*
 * Reads every annotation string stored for one document, in ascending Num order, into the shared
 * Parameters object. The statement text is assembled once from nested DaoUtility calls.
 * CreateParameters declares a single Int64 parameter and SetDbParameters copies DocumentId into
 * it. Read then drains the result rows into a list that replaces Parameters.Annotations and
 * returns the number of rows.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using System.Text;

namespace Selnevel.elroVo.DMS.DBManager.DAO.DMConvert.ProtocolHandler
{
    using DaoUtility = Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL.DaoUtility;

    /// <summary>
    /// 注釈を取得する SQL。
    /// </summary>
    public class CDtSelectAnnotation : CDtDaoCommandQuery<CDtCmdSelect.OutParam, int>
    {
        // コマンド
        static readonly string COMMAND = DaoUtility.ORDER_BY(
                                            DaoUtility.WHERE(
                                             DaoUtility.FROM(
                                              DaoUtility.SELECT(new StringBuilder())
                                                        .Append("a.").Append("Annotation")
                                               )          .Append("Annotation").Append(" a")
                                            )            .Append("a.").Append("DocumentId").Append("=@").Append("DocumentId")
                                           )              .Append("a.").Append("Num").ToString();

        /// <summary>
        /// <see cref="CDtSelectAnnotation"/> の新しいインスタンスを初期化する。
        /// </summary>
        public CDtSelectAnnotation() : base(false) { }

        /// <summary>
        /// 発行するコマンドテキストを取得する。
        /// </summary>
        override public string CommandText
        {
            // The text is built once when the type is initialized, so every instance returns the
            // same string.
            get { return COMMAND; }
        }

        /// <summary>
        /// Creates no parameter object of its own; Read writes into the inherited Parameters object
        /// instead.
        /// </summary>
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
            // When either argument is null nothing is assigned, so the parameter keeps whatever
            // value it held before.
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

            IList<string> readData = new List<string>();

            // 取得データ分ループ
            while (r.Read())
            {
                // Assumes the first column is never NULL, since no IsDBNull check precedes
                // GetString.
                string tmp = r.GetString(0);

                // 取得データを格納
                readData.Add(tmp);
            }

            // 返却パラメータに値を入れて返す
            Parameters.Annotations = readData;

            // With no matching rows the list is empty, Annotations is still replaced, and 0 is
            // returned; three rows give a count of 3.
            return readData.Count;
        }
    }
}
