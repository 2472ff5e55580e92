using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Text;

namespace Selnevel.elroVo.DMS.DBManager.DAO.SMB
{
    /// <summary>
    /// 除外設定(exclude.iwu)のあるフォルダのFolderIdを取得する.
    /// The folder itself and each parent up to the library root are checked; SMB paths match
    /// without regard to case.
    /// </summary>
    public class CDtSelectFolderRowIdCaseExclude : CDtDaoCommandQuery<IList<Int64>>
    {
        #region フィールド

        /// <summary>
        /// CrearteQuery sets these for the command that the same thread creates next.
        /// </summary>
        [ThreadStatic]
        private static string s_query;
        [ThreadStatic]
        private static List<string> s_locations;

        private const string PARAM_LOCATION = "@EncodedAbsLocation";

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ. Takes the query and locations of the last CrearteQuery on this thread.
        /// </summary>
        public CDtSelectFolderRowIdCaseExclude()
            : base(false)
        {
        }

        #endregion

        #region メソッド

        /// <summary>
        /// 問い合わせ文を作成する.
        /// </summary>
        /// <param name="i_folderPath">対象フォルダパス</param>
        /// <param name="i_rootPath">収集元ルートパス</param>
        /// <returns>問い合わせ文</returns>
        public static string CrearteQuery(string i_folderPath, string i_rootPath)
        {
            List<string> locations = new List<string>();
            string path = i_folderPath;
            while (!string.IsNullOrEmpty(path))
            {
                locations.Add(path);
                if (string.Equals(path, i_rootPath, StringComparison.OrdinalIgnoreCase)
                    || !path.StartsWith(i_rootPath ?? string.Empty, StringComparison.OrdinalIgnoreCase))
                {
                    break;
                }
                path = Path.GetDirectoryName(path);
            }

            StringBuilder sb = new StringBuilder()
                .Append("SELECT ").Append(CDtCreateFolderTable.Columns.FolderId)
                .Append(" FROM ").Append(CDtCreateFolderTable.TABLE_NAME)
                .Append(" WHERE (").Append(CDtCreateFolderTable.Columns.CrawlState)
                .Append(" & ").Append((int)DtCrawlState.DT_CRAWL_EXCLUDE).Append(") <> 0")
                .Append(" AND ").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation)
                .Append(" COLLATE NOCASE IN (");
            for (int i = 0; i < locations.Count; i++)
            {
                sb.Append(i == 0 ? "" : ",").Append(PARAM_LOCATION).Append(i);
            }
            sb.Append(")");

            s_query = sb.ToString();
            s_locations = locations;
            return s_query;
        }

        /// <summary>
        /// <see cref="CommandText"/> を取得する.
        /// </summary>
        public override string CommandText { get { return s_query; } }

        /// <summary>
        /// パラメータをCommandに設定する.
        /// </summary>
        /// <param name="cmd">コマンド</param>
        protected override void CopyCommand(DbCommand cmd)
        {
            if (cmd == null || s_locations == null)
            {
                return;
            }
            for (int i = 0; i < s_locations.Count; i++)
            {
                CDtDaoController.ParameterAdd(cmd, PARAM_LOCATION + i, DbType.String);
                cmd.Parameters[i].Value = s_locations[i];
            }
        }

        /// <summary>
        /// DbDataReaderを読み込む.
        /// </summary>
        /// <param name="r">DbDataReader</param>
        /// <returns>除外設定のあるフォルダのFolderId</returns>
        protected override IList<Int64> Read(DbDataReader r)
        {
            if (r == null)
            {
                throw new ArgumentNullException("r");
            }
            IList<Int64> result = new List<Int64>();
            while (r.Read())
            {
                result.Add(r.GetInt64(0));
            }
            return result;
        }

        #endregion
    }
}
