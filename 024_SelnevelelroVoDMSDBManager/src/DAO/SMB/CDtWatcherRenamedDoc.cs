/*
 * Builds and fills one UPDATE that renames a single row in the Document table. The row is found
 * through a subquery that joins Document to Folder on the folder id and matches the folder's
 * stored location and the old leaf name. The new leaf name, name and extension, plus
 * search-normalized forms of the leaf name and extension, are then written. CreateParameters
 * declares seven parameters and SetDbParameters fills them by position, so both lists must keep
 * the same order.
 */
using Selnevel.iW.Common.Library.IO;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.DBManager.DAO;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;

namespace Selnevel.elroVo.DMS.DBManager.DAO.SMB
{
    /// <summary>
    /// リネームされたドキュメントエントリを更新。
    /// </summary>
    public class CDtWatcherRenamedDoc : CDtDaoCommandNonQuery<CDtWatcherRenamedDoc.Param>
    {
        /// <summary>ロガー</summary>
        private static CDtDbmLogging s_logger = CDtDbmLogging.GetInstance();
        
        /// <summary>Folderテーブルのカラムデータタイプ一覧。</summary>
        private static readonly DbType[] FT = CDtCreateFolderTable.COLUMNES_TYPE;

        /// <summary>Documentテーブルのカラムデータタイプ一覧。</summary>
        private static readonly DbType[] DT = CDtCreateDocTable.COLUMNES_TYPE;

        /// <summary>文書のドキュメントエントリを更新するためのUPDATE文。</summary>
        private static readonly string COMMAND
            = DaoUtility.AND(
                DaoUtility.AND(
                    DaoUtility.WHERE(
                        DaoUtility.FROM(
                            DaoUtility.SELECT(
                                DaoUtility.WHERE(
                                    DaoUtility.UPDATE_SET(new StringBuilder(), "Document") // 更新対象テーブル。
                                    .Append(CDtCreateDocTable.Columns.FileLeafName).Append("=@newFileLeafName,")
                                    .Append(CDtCreateDocTable.Columns.Name).Append("=@newName,")
                                    .Append(CDtCreateDocTable.Columns.FileExtension).Append("=@newExtension,")
                                    .Append(CDtCreateDocTable.Columns.S_FileLeafName).Append("=@newS_FileLeafName,")
                                    .Append(CDtCreateDocTable.Columns.S_FileExtension).Append("=@newS_Extension")
                                )
                                .Append(CDtCreateDocTable.Columns.DocumentId).Append("=").Append("(")
                            )
                            .Append(CDtCreateDocTable.Columns.DocumentId)
                        )
                        .Append("Document").Append(" d ,")
                        .Append("Folder").Append(" f " )
                    )
                    .Append(" d.").Append(CDtCreateDocTable.Columns.FolderId).Append("=f.").Append(CDtCreateFolderTable.Columns.FolderId)
                )
                .Append("f.").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation).Append("=@").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation)
            )
            .Append("d.").Append(CDtCreateDocTable.Columns.FileLeafName).Append("=@").Append(CDtCreateDocTable.Columns.FileLeafName).Append(")")
            .ToString();

        ///--------------------------------------------------------------------
        /// <summary >
        /// コンストラクター。
        /// </summary>
        ///--------------------------------------------------------------------
        public CDtWatcherRenamedDoc()
            : base(false)
        {
        }

        /// <summary>SQL文のテキスト</summary>
        public override string CommandText
        {
            get
            {
                // Read inside-out, the nested DaoUtility calls wrap the appended fragments into
                // UPDATE Document SET the five name columns WHERE DocumentId = (SELECT DocumentId
                // FROM Document d, Folder f WHERE d.FolderId = f.FolderId AND f.EncodedAbsLocation
                // = @EncodedAbsLocation AND d.FileLeafName = @FileLeafName). If the subquery finds
                // no row, the comparison is against NULL and nothing is updated.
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
            // Names come from the column enum names. Types come from the column type arrays
            // indexed by the enum value, so those arrays must follow the enum order.
            ParameterAdd("@" + CDtCreateFolderTable.Columns.EncodedAbsLocation, FT[(int)CDtCreateFolderTable.Columns.EncodedAbsLocation]);
            ParameterAdd("@" + CDtCreateDocTable.Columns.FileLeafName, DT[(int)CDtCreateDocTable.Columns.FileLeafName]);
            // The five new-value parameters are plain strings, matching the @new... placeholders
            // in COMMAND.
            ParameterAdd("@newFileLeafName", DbType.String);
            ParameterAdd("@newName", DbType.String);
            ParameterAdd("@newExtension", DbType.String);
            ParameterAdd("@newS_FileLeafName", DbType.String);
            ParameterAdd("@newS_Extension", DbType.String);
        }

        /// <summary>
        /// コマンド実行パラメータに引数から取ったパラメータを設定。
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "DMS1.2.A-インスペクション対応")]
        protected override void SetDbParameters(DbParameterCollection dbParameters, Param parameters)
        {
            if (dbParameters == null) throw new ArgumentNullException("dbParameters");
            if (parameters == null) throw new ArgumentNullException("parameters");

            // Values are assigned by index in declaration order: location, old leaf, new leaf, new
            // name, extension, normalized leaf, normalized extension.
            int idx = 0;
            dbParameters[idx++].Value = parameters.EncodedAbsLocation;
            dbParameters[idx++].Value = parameters.FileLeafName;
            dbParameters[idx++].Value = parameters.NewFileLeafName; // new.FileLeafName,
            dbParameters[idx++].Value = parameters.NewName;

            // The extension is taken from the new leaf name, and only the last dot counts:
            // Path.GetExtension("report.final.txt") is ".txt". A name without a dot gives an empty
            // string. The result is then passed through ExtensionWithoutDot.
            string newEngin = Path.GetExtension(parameters.NewFileLeafName);
            newEngin = CDtDbmUtility.ExtensionWithoutDot(newEngin);
            dbParameters[idx++].Value = newEngin;             // new.Extension

            // The S_ columns receive the ToSearchNormalize forms of the new leaf name and of the
            // same extension value written to FileExtension.
            dbParameters[idx++].Value = CIwString.ToSearchNormalize(parameters.NewFileLeafName);
            dbParameters[idx++].Value = CIwString.ToSearchNormalize(newEngin); // new.S_Extension,

            // Logged after all seven values are set, so the log shows exactly what will be bound.
            s_logger.LogDbParameters(GetType().Name, dbParameters);
        }

        /// <summary>引数格納クラス。</summary>
        public class Param
        {
            #region AutoProperty: EncodedAbsLocation - 変換された絶対パス。
            /// <summary>
            /// EncodedAbsLocation
            /// </summary>
            public string EncodedAbsLocation
            {
                // Together with FileLeafName, identifies the document through the Folder join.
                get;
                set;
            }
            #endregion //AutoProperty

            #region AutoProperty: FileLeafName - ファイル名。
            /// <summary>
            /// FileLeafName
            /// </summary>
            public string FileLeafName
            {
                // Compared with d.FileLeafName inside the subquery.
                get;
                set;
            }
            #endregion //AutoProperty

            #region AutoProperty: NewFileLeafName - ファイル名。
            /// <summary>
            /// NewFileLeafName。
            /// </summary>
            public string NewFileLeafName
            {
                // The source of both the extension value and the normalized leaf name.
                get;
                set;
            }
            #endregion //AutoProperty

            #region AutoProperty: NewName - 新しいファイルの名称（拡張子無し）
            /// <summary>
            /// NewName。
            /// </summary>
            public string NewName
            {
                // Written to the Name column as given; no extension is stripped here.
                get;
                set;
            }
            #endregion //AutoProperty
        }
    }
}
