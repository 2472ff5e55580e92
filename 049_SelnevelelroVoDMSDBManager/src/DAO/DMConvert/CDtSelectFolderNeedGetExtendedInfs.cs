/*
 * Fetches a batch of folders whose folder_color is still NULL, up to a limit set by the caller,
 * and returns each folder's id and location as CDtUpdateFolderExt.Param items. The SQL is SELECT
 * folder_id, encoded_abs_location FROM Folder WHERE folder_color IS NULL LIMIT @Limit, and Read
 * relies on that column order.
 */
using System.Collections.ObjectModel;
using System.Data;
using System.Data.Common;
using System.Text;
using Selnevel.elroVo.DMS.DBManager.DAO.DMConvert;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;

namespace Selnevel.elroVo.DMS.DBManager.DAO.DMConvert
{
    /// <summary>
    /// [DMConvert]SELECT処理
    /// </summary>
    public class CDtSelectFolderNeedGetExtendedInfs : CDtDaoCommandQuery<CDtSelectFolderNeedGetExtendedInfs.Param, Collection<CDtUpdateFolderExt.Param>>
    {
        /// <summary>
        /// ロガー
        /// </summary>
        static private CDtDbmLogging s_logger = CDtDbmLogging.GetInstance();

        /// <summary>
        /// 追加情報取得処理で使用するテーブル
        /// </summary>
        private const string TABLE_NAME = "Folder";

        /// <summary>
        /// COMMAND文字列
        /// </summary>
        private static readonly string COMMAND = DaoUtility.LIMIT(DaoUtility.IS_NULL(DaoUtility.WHERE(DaoUtility.FROM(DaoUtility.SELECT(new StringBuilder())     // SELECT
                                                                                    .Append(CDtCreateFolderTable.Columns.FolderId)                      // folder_id
                                                                                    .Append(",")                                                        // ,
                                                                                    .Append(CDtCreateFolderTable.Columns.EncodedAbsLocation))           // encoded_abs_location
                                                                                .Append(CDtCreateFolderTable.TABLE_NAME))                               // FROM Folder
                                                                            .Append(CDtCreateFolderTable.Columns.FolderColor)))                         // WHERE folder_color IS NULL
                                                                        .Append("@Limit")                                                               // LIMIT @Limit
                                                                        .ToString();

        /// <summary>
        /// Parameterクラス
        /// </summary>
        public class Param
        {
            /// <summary>
            /// パラメータ - 取得上限数
            /// </summary>
            public int Limit { get; set; }
        }

        /// <summary>
        /// コンストラクター
        /// </summary>
        public CDtSelectFolderNeedGetExtendedInfs()
            : base(false)
        {
        }

        /// <summary>
        /// 実行するSQLの文字列表現を返します。
        /// </summary>
        public override string CommandText
        {
            get
            {
                return COMMAND;
            }
        }

        /// <summary>
        /// パラメータ新規作成処理
        /// </summary>
        /// <returns>パラメータのインスタンス</returns>
        protected override Param NewParameters()
        {
            return new Param();
        }

        /// <summary>
        /// DBパラメータ作成処理
        /// </summary>
        protected override void CreateParameters()
        {
            // The only parameter, Int32, bound as the LIMIT count. Param.Limit defaults to 0, and
            // LIMIT 0 returns no rows, so a caller that never sets Limit gets an empty collection.
            // In SQLite, a negative limit means no upper bound.
            this.ParameterAdd("@Limit", DbType.Int32);
        }

        /// <summary>
        /// DBパラメータ設定処理
        /// </summary>
        /// <param name="dbParameters">DBパラメータコレクション</param>
        /// <param name="parameters">パラメータ</param>
        protected override void SetDbParameters(DbParameterCollection dbParameters, Param parameters)
        {
            if (dbParameters == null)
            {
                throw new System.ArgumentNullException("dbParameters");
            }
            if (parameters == null)
            {
                throw new System.ArgumentNullException("parameters");
            }

            // Assigned by position: index 0 is @Limit, the single parameter declared in
            // CreateParameters.
            int n = 0;
            dbParameters[n++].Value = parameters.Limit;

            // DBパラメータのログ出力
            s_logger.LogDbParameters(GetType().Name, dbParameters);
        }

        /// <summary>
        /// データリーダー読み込み処理
        /// </summary>
        /// <param name="r">データリーダー</param>
        /// <returns>「フォルダ色更新処理用パラメータ」リストを返します。</returns>
        protected override Collection<CDtUpdateFolderExt.Param> Read(DbDataReader r)
        {
            if (r == null)
            {
                throw new System.ArgumentNullException("r");
            }

            // Created before reading, so the result is an empty collection, never null, when no
            // folder qualifies. The query has no ORDER BY, so when more folders qualify than the
            // limit allows, it does not define which ones fill the batch.
            Collection<CDtUpdateFolderExt.Param> ret = new Collection<CDtUpdateFolderExt.Param>();
            // A folder keeps appearing in later batches until its folder_color becomes non-NULL,
            // so repeated calls return the same folders if nothing sets it.
            while (r.Read())                         // 全レコードを取得
            {
                CDtUpdateFolderExt.Param c = new CDtUpdateFolderExt.Param();
                // Column 0 is folder_id, read as Int64. Column 1 is encoded_abs_location, stored
                // as the Param's Path.
                c.FolderId = r.GetInt64(0);            // Folder.folder_id
                c.Path = r.GetString(1);            // Folder.encoded_abs_location
                ret.Add(c);                         // リストに追加
            }
            return ret;
        }
    }
}
