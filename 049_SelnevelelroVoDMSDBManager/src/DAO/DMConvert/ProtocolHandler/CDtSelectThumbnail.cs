/*
 * Fetches the stored thumbnail bytes for one document at one size and places them in the shared
 * Parameters object. CreateParameters declares DocumentId as Int64 and Size as Byte, and
 * SetDbParameters copies both values in by position. Read looks only at the first result row and
 * returns whether a row existed.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Text;

namespace Selnevel.elroVo.DMS.DBManager.DAO.DMConvert.ProtocolHandler
{
    using DaoUtility = Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL.DaoUtility;

    /// <summary>
    /// サムネールを取得する SQL。
    /// </summary>
    public class CDtSelectThumbnail : CDtDaoCommandQuery<CDtCmdSelect.OutParam, bool>
    {
        // コマンド
        static readonly string COMMAND = DaoUtility.AND(
                                          DaoUtility.WHERE(
                                           DaoUtility.FROM(
                                            DaoUtility.SELECT(new StringBuilder()).Append("t.").Append("Data")
                                             ).Append("Thumbnail").Append(" t")
                                          ).Append("t.").Append("DocumentId").Append("=@").Append("DocumentId")
                                         ).Append("t.").Append("Size").Append("=@").Append("Size").ToString();

        /// <summary>
        /// <see cref="CDtSelectThumbnail"/> の新しいインスタンスを初期化する。
        /// </summary>
        public CDtSelectThumbnail() : base(false) { }

        /// <summary>
        /// 発行するコマンドテキストを取得する。
        /// </summary>
        override public string CommandText
        {
            // The statement text is built once when the type is initialized.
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
            // Position matters: SetDbParameters writes index 0 as DocumentId and index 1 as Size.
            ParameterAdd("@Size", System.Data.DbType.Byte);
        }

        /// <summary>
        /// SQLパラメータにデータを設定する。
        /// </summary>
        /// <param name="dbParameters">設定先のSQLパラメータ。</param>
        /// <param name="parameters">設定するデータ。</param>
        protected override void SetDbParameters(DbParameterCollection dbParameters, CDtCmdSelect.OutParam parameters)
        {
            // When either argument is null nothing is assigned and the previous values stay in
            // place.
            if (dbParameters == null) return;
            if (parameters == null) return;

            // WHERE文で使用するパラメータを変更する
            dbParameters[0].Value = parameters.DocumentId.Value;
            dbParameters[1].Value = parameters.Size;
        }

        /// <summary>
        /// 取得データの取得処理を実行する。
        /// </summary>
        /// <param name="r">取得データ。</param>
        /// <returns>読み込んだ数。</returns>
        protected override bool Read(DbDataReader r)
        {
            if (r == null) throw new ArgumentNullException("r");

            // Starts as null so that a row whose Data column is NULL still clears Thumbnail rather
            // than leaving an earlier image.
            byte[] thumbnail = null;

            // 取得データ分ループ
            if (r.Read())
            {
                if (!r.IsDBNull(0))
                {
                    // GetValue returns object, and the cast relies on the provider returning the
                    // binary column as a byte array.
                    thumbnail = (byte[])r.GetValue(0);
                }

                // 返却パラメータに値を入れて返す
                Parameters.Thumbnail = thumbnail;

                return true;
            }

            // When there is no row, Thumbnail is not assigned at all; this differs from the null
            // stored when a row has NULL data.
            return false;
        }
    }
}
