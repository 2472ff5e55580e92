/*
 * Fetches the FolderColor of the folder whose EncodedAbsLocation equals the full form of
 * Parameters.Path and stores it in the shared Parameters object. SetDbParameters fills the
 * declared parameters by position. Read takes only the first result row, converts the colour and
 * mirrors it into ExtendProperties under its column name, and the bool result tells whether a row
 * was found.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Collections.Generic;
using System.IO;

using Selnevel.elroVo.DMS.DBManager.Utility;

namespace Selnevel.elroVo.DMS.DBManager.DAO.DMConvert.ProtocolHandler
{
    using DaoUtility = Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL.DaoUtility;

    /// <summary>
    /// フォルダを取得する SQL。
    /// </summary>
    public class CDtSelectFolder : CDtDaoCommandQuery<CDtCmdSelect.OutParam, bool>
    {
        // コマンド
        static readonly string COMMAND = DaoUtility.WHERE(
                                          DaoUtility.FROM(
                                           DaoUtility.SELECT(new StringBuilder()).Append(" f.").Append("FolderColor")
                                            ).Append("Folder ").Append(" f")
                                         ).Append("f.").Append("EncodedAbsLocation").Append("=@").Append("EncodedAbsLocation").ToString();

        /// <summary>
        /// <see cref="CDtSelectFolder"/> の新しいインスタンスを初期化する。
        /// </summary>
        public CDtSelectFolder() : base(false) { }

        /// <summary>
        /// 発行するコマンドテキストを取得する。
        /// </summary>
        override public string CommandText
        {
            // The text is built once at type initialization and shared by every instance.
            get { return COMMAND; }
        }

        /// <summary>
        /// Creates no parameter object; Read fills the inherited Parameters object.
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
            ParameterAdd("@EncodedAbsLocation", System.Data.DbType.String);
            ParameterAdd("@FileLeafName", System.Data.DbType.String);
        }

        /// <summary>
        /// SQLパラメータにデータを設定する。
        /// </summary>
        /// <param name="dbParameters">設定先のSQLパラメータ。</param>
        /// <param name="parameters">設定するデータ。</param>
        protected override void SetDbParameters(DbParameterCollection dbParameters, CDtCmdSelect.OutParam parameters)
        {
            // When either argument is null nothing is assigned.
            if (dbParameters == null) return;
            if (parameters == null) return;

            // WHERE文で使用するパラメータを変更する
            dbParameters[0].Value = Path.GetFullPath(parameters.Path);
            // Parameter 0 above gets Path.GetFullPath, which resolves a relative Path against the
            // current directory; parameter 1 gets only the last segment, e.g. b for C:\Data\b.
            dbParameters[1].Value = Path.GetFileName(parameters.Path);
        }

        /// <summary>
        /// 取得データの取得処理を実行する。
        /// </summary>
        /// <param name="r">取得データ。</param>
        /// <returns>読み込んだ数。</returns>
        protected override bool Read(DbDataReader r)
        {
            if (r == null) throw new ArgumentNullException("r");

            // 取得データ分ループ
            if (r.Read())
            {
                CDtCmdSelect.OutParam outParam = Parameters;
                int colIndex = 0;

                // A NULL colour leaves FolderColor with whatever value it already held; otherwise
                // the string is converted by CDtDbmUtility.ColorFromArgb.
                if (!r.IsDBNull(colIndex)) outParam.FolderColor = CDtDbmUtility.ColorFromArgb(r.GetString(colIndex));
                colIndex++;

                // Rewinds to column 0 so that the same column decides whether ExtendProperties
                // gets an entry.
                colIndex = 0;
                outParam.ExtendProperties = new Dictionary<string, object>();

                // The entry is keyed by the reader's column name and holds the converted colour; a
                // NULL colour leaves the new dictionary empty.
                if (!r.IsDBNull(colIndex)) outParam.ExtendProperties.Add(r.GetName(colIndex), outParam.FolderColor);
                colIndex++;

                return true;
            }

            // With no row found Parameters is left untouched.
            return false;
        }

    }
}
