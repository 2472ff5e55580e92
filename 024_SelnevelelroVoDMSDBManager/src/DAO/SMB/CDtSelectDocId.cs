/*
 * Looks up a document id from its folder location and leaf name by joining Folder and Document on
 * FolderId. The caller fills a Param, and CreateParameters adds two typed parameters in the order
 * the WHERE clause uses them. SetDbParameters copies Path and Name into those slots, and Read
 * returns the first matching id, or -1 when there is none.
 */
using System;
using System.Data.Common;
using System.Text;

using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;

namespace Selnevel.elroVo.DMS.DBManager.DAO.SMB
{
    /// <summary>
    /// [SMB]フォルダのパスとファイル名からドキュメントIDを取得する
    /// </summary>
    public class CDtSelectDocId : CDtDaoCommandQuery<CDtSelectDocId.Param, long>
    {
        #region 入れ子型
        /// <summary>
        /// 検索条件
        /// </summary>
        public class Param
        {
            /// <summary>フォルダのパス(Folder.EncodedAbsLocation)</summary>
            public string Path { get; set; }

            /// <summary>ファイル名(Document.FileLeafName)</summary>
            public string Name { get; set; }
        }
        #endregion

        #region 定数
        /// <summary>
        /// ログ
        /// </summary>
        private static CDtDbmLogging s_logger = CDtDbmLogging.GetInstance();

        /// <summary>
        /// The type arrays are indexed by casting a Columns enum member to int, so each member's
        /// value must be its column's position in the matching table.
        /// </summary>
        private static readonly System.Data.DbType[] FT = CDtCreateFolderTable.COLUMNES_TYPE;
        private static readonly System.Data.DbType[] DT = CDtCreateDocTable.COLUMNES_TYPE;

        /// <summary>
        /// SELECT d.DocumentId FROM Folder f, Document d
        /// WHERE f.FolderId=d.FolderId AND f.EncodedAbsLocation=@EncodedAbsLocation AND d.FileLeafName=@FileLeafName
        /// </summary>
        private static readonly string COMMAND = DaoUtility.AND(DaoUtility.AND(DaoUtility.WHERE(DaoUtility.FROM(
                DaoUtility.SELECT(new StringBuilder())
                    .Append("d.").Append(CDtCreateDocTable.Columns.DocumentId))
                    .Append(CDtCreateFolderTable.TABLE_NAME).Append(" f,").Append(CDtCreateDocTable.TABLE_NAME).Append(" d"))
                    .Append("f.").Append(CDtCreateFolderTable.Columns.FolderId).Append("=d.").Append(CDtCreateDocTable.Columns.FolderId))
                    .Append("f.").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation).Append("=@").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation))
                    .Append("d.").Append(CDtCreateDocTable.Columns.FileLeafName).Append("=@").Append(CDtCreateDocTable.Columns.FileLeafName)
                    .ToString();
        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtSelectDocId()
            : base(false)
        {
        }

        /// <summary>
        /// SQL文
        /// </summary>
        public override string CommandText
        {
            // The SQL uses the aliases f and d. Its column names are the enum member names
            // appended to the builder.
            get { return COMMAND; }
        }

        /// <summary>
        /// 新しい検索条件
        /// </summary>
        protected override Param NewParameters()
        {
            // A new empty Param; Path and Name stay null until the caller assigns them.
            return new Param();
        }

        /// <summary>
        /// パラメータ作成
        /// </summary>
        protected override void CreateParameters()
        {
            // Order matters here: SetDbParameters writes Path to slot 0 and Name to slot 1,
            // matching these two adds.
            ParameterAdd("@" + CDtCreateFolderTable.Columns.EncodedAbsLocation, FT[(int)CDtCreateFolderTable.Columns.EncodedAbsLocation]);
            ParameterAdd("@" + CDtCreateDocTable.Columns.FileLeafName, DT[(int)CDtCreateDocTable.Columns.FileLeafName]);
        }

        /// <summary>
        /// パラメータ設定
        /// </summary>
        protected override void SetDbParameters(DbParameterCollection dbParameters, Param parameters)
        {
            if (dbParameters == null)
            {
                throw new ArgumentNullException("dbParameters");
            }
            if (parameters == null)
            {
                throw new ArgumentNullException("parameters");
            }

            // A row matches only when Path equals the folder's stored EncodedAbsLocation and Name
            // equals the document's FileLeafName, e.g. \\srv\share\a with b.pdf.
            dbParameters[0].Value = parameters.Path;
            dbParameters[1].Value = parameters.Name;
            s_logger.LogDbParameters(GetType().Name, dbParameters);
        }

        /// <summary>
        /// ドキュメントIDを読む。見つからないときは -1。
        /// </summary>
        protected override long Read(DbDataReader r)
        {
            if (r == null)
            {
                throw new ArgumentNullException("r");
            }
            // Only the first row is read, and any further matches are ignored. No row gives -1, so
            // -1 can never be told apart from a real id of that value.
            return r.Read() ? r.GetInt64(0) : -1;
        }
    }
}
