/*
 * Refreshes the creation time, last-write time and attribute flags of one Folder row, chosen by
 * FolderId, from a DirectoryInfo. The command text is a single UPDATE. CreateParameters declares
 * four typed parameters and SetDbParameters fills them by position from the Param object, so the
 * two orders must match.
 */
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;

namespace Selnevel.elroVo.DMS.DBManager.DAO.SMB
{
    /// <summary>フォルダエントリの日時と属性を更新。</summary>
    public class CDtWatcherUpFolder : CDtDaoCommandNonQuery<CDtWatcherUpFolder.Param>
    {
        /// <summary>ロガー</summary>
        private static CDtDbmLogging s_logger = CDtDbmLogging.GetInstance();
        
        /// <summary>Folderテーブルのカラムデータタイプ一覧。</summary>
        private static readonly DbType[] FT = CDtCreateFolderTable.COLUMNES_TYPE;

        /// <summary>フォルダエントリを更新するためのUPDATE文。</summary>
        private static readonly string COMMAND
            = DaoUtility.WHERE(
                DaoUtility.UPDATE_SET(new StringBuilder(), "Folder") // 更新対象テーブル。
                .Append(CDtCreateFolderTable.Columns.Created).Append("=@").Append(CDtCreateFolderTable.Columns.Created).Append(", ")
                .Append(CDtCreateFolderTable.Columns.Modified).Append("=@").Append(CDtCreateFolderTable.Columns.Modified).Append(", ")
                .Append(CDtCreateFolderTable.Columns.FileAttributes).Append("=@").Append(CDtCreateFolderTable.Columns.FileAttributes)
            )
            .Append(CDtCreateFolderTable.Columns.FolderId).Append("=@").Append(CDtCreateFolderTable.Columns.FolderId)
            .ToString();

        ///--------------------------------------------------------------------
        /// <summary >
        /// コンストラクター。
        /// </summary>
        ///--------------------------------------------------------------------
        public CDtWatcherUpFolder()
            : base(false)
        {
        }

        /// <summary>SQL文のテキスト</summary>
        public override string CommandText
        {
            get
            {
                // Resolves to UPDATE Folder SET Created = @Created, Modified = @Modified,
                // FileAttributes = @FileAttributes WHERE FolderId = @FolderId. An id with no row
                // updates nothing.
                return COMMAND;
            }
        }

        ///--------------------------------------------------------------------
        /// <summary>
        /// DAOコマンドの引数の(パラメータクラス)のインスタンス生成。
        /// </summary>
        /// <returns>パラメータクラスの新しいインスタンス。</returns>
        // (DAO用パラメータの保持。)
        ///--------------------------------------------------------------------
        protected override Param NewParameters()
        {
            return new Param();
        }

        /// <summary>
        /// コマンド実行パラメータの型と初期値を設定。
        /// </summary>
        protected override void CreateParameters()
        {
            // Types come from the Folder column-type array indexed by enum value. FolderId is
            // declared first although it appears last in the SQL, which matches the index order in
            // SetDbParameters.
            ParameterAdd("@" + CDtCreateFolderTable.Columns.FolderId, FT[(int)CDtCreateFolderTable.Columns.FolderId]);
            ParameterAdd("@" + CDtCreateFolderTable.Columns.Created, FT[(int)CDtCreateFolderTable.Columns.Created]);
            ParameterAdd("@" + CDtCreateFolderTable.Columns.Modified, FT[(int)CDtCreateFolderTable.Columns.Modified]);
            ParameterAdd("@" + CDtCreateFolderTable.Columns.FileAttributes, FT[(int)CDtCreateFolderTable.Columns.FileAttributes]);
        }
        /// <summary>
        /// コマンド実行パラメータに引数から取ったパラメータを設定。
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "DMS1.2.A-インスペクション対応")]
        protected override void SetDbParameters(DbParameterCollection dbParameters, Param parameters)
        {
            if (dbParameters == null) throw new ArgumentNullException("dbParameters");
            if (parameters == null) throw new ArgumentNullException("parameters");

            int idx = 0;
            // DirectoryInfo must be set, since it is dereferenced for the next three values.
            dbParameters[idx++].Value = parameters.FolderId;
            // Local times are stored as UTC Windows file-time ticks (100-nanosecond units), the
            // same form CDtWatcherCreated uses for file times.
            dbParameters[idx++].Value = parameters.DirectoryInfo.CreationTime.ToFileTimeUtc();
            dbParameters[idx++].Value = parameters.DirectoryInfo.LastWriteTime.ToFileTimeUtc();
            // The flags are stored as their integer value; for example, a plain directory is 16
            // and a hidden one is 18 (Directory | Hidden).
            dbParameters[idx++].Value = (int)parameters.DirectoryInfo.Attributes;

            // Logged after all four values are assigned.
            s_logger.LogDbParameters(GetType().Name, dbParameters);
        }

        // Param クラス宣言
        public class Param
        {
            #region AutoProperty: FolderId - フォルダID。
            /// <summary>
            /// FolderId
            /// </summary>
            public long FolderId
            {
                // Selects the single row to update.
                get;
                set;
            }
            #endregion //AutoProperty

            #region AutoProperty: DirectoryInfo - 更新対象のフォルダへのDirectoryInfo。
            /// <summary>
            /// DirectoryInfo
            /// </summary>
            public DirectoryInfo DirectoryInfo
            {
                // The source of both timestamps and the attribute flags.
                get;
                set;
            }
            #endregion //AutoProperty
        }
    }
}
