/*
 * Renames a folder row in the Folder table and rewrites the stored location of every row beneath
 * it, using one command text that holds two UPDATE statements. The first statement updates the row
 * whose location equals the old path. The second replaces the old-path prefix of descendant rows
 * with the new one. SetDbParameters derives all seven values from OldPath, NewPath and NewName.
 * EscapeLike keeps the old path literal inside the LIKE pattern.
 */
using Selnevel.iW.Common.Library.IO;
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
    /// <summary>
    /// 名前の変更により発生したFolderテーブルの自身のエントリの更新。
    /// </summary>
    public class CDtWatcherRenamedFolder : CDtDaoCommandNonQuery<CDtWatcherRenamedFolder.Param>
    {
        /// <summary>ロガー</summary>
        private static CDtDbmLogging s_logger = CDtDbmLogging.GetInstance();
        
        /// <summary>テーブル名称。</summary>
        private const string TABLE_NAME = "Folder";

        #region Fieldss

        /// <summary>フォルダエントリと配下のパスを更新するためのUPDATE文。</summary>
        private static readonly string COMMAND
            = DaoUtility.LIKE(
                DaoUtility.WHERE(
                    DaoUtility.UPDATE_SET(
                        DaoUtility.WHERE(
                            DaoUtility.UPDATE_SET(new StringBuilder(), TABLE_NAME)
                            .Append(CDtCreateFolderTable.Columns.EncodedAbsLocation).Append("=@new,")
                            .Append(CDtCreateFolderTable.Columns.FileLeafName).Append("=@newName,")
                            .Append(CDtCreateFolderTable.Columns.Name).Append("=@newName,")
                            .Append(CDtCreateFolderTable.Columns.S_FileLeafName).Append("=@newS_Name")
                        )
                        .Append(CDtCreateFolderTable.Columns.EncodedAbsLocation).Append("=@old")
                        .Append(";"),
                        TABLE_NAME
                    )
                    .Append(CDtCreateFolderTable.Columns.EncodedAbsLocation).Append("=")
                        .Append("@new2||")
                        .Append("substr(").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation).Append(", length(")
                        .Append("@old2").Append(") + 1)")
                )
                .Append(CDtCreateFolderTable.Columns.EncodedAbsLocation)
            )
            .Append("@like_old2 ESCAPE '!'")
            .Append(";")
            .ToString();

        #endregion Fieldss

        #region Constructors

        ///--------------------------------------------------------------------
        /// <summary >
        /// コンストラクター。
        /// </summary>
        ///--------------------------------------------------------------------
        public CDtWatcherRenamedFolder()
            : base(false)
        {
        }

        #endregion

        #region Properties

        /// <summary>SQL文のテキスト</summary>
        public override string CommandText
        {
            get
            {
                // The first statement sets location, leaf name, name and normalized name WHERE
                // location = @old. The second sets location = @new2 || substr(location,
                // length(@old2) + 1) WHERE location LIKE @like_old2 ESCAPE '!'. The folder's own
                // row never matches the second statement, because that pattern requires a
                // separator after the old path.
                return COMMAND;
            }
        }

        #endregion //Properties

        #region Methods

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
            // Declared in the order SetDbParameters fills them by index; the *2 parameters serve
            // only the second statement.
            ParameterAdd("@old", DbType.String);
            ParameterAdd("@new", DbType.String);
            ParameterAdd("@newName", DbType.String);
            ParameterAdd("@newS_Name", DbType.String);

            ParameterAdd("@old2", DbType.String);
            ParameterAdd("@new2", DbType.String);
            ParameterAdd("@like_old2", DbType.String);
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
            dbParameters[idx++].Value = parameters.OldPath;
            dbParameters[idx++].Value = parameters.NewPath;
            // NewName goes to both FileLeafName and Name, and its normalized form goes to
            // S_FileLeafName.
            dbParameters[idx++].Value = parameters.NewName; // new.FileLeafName,
            dbParameters[idx++].Value = CIwString.ToSearchNormalize(parameters.NewName); // new.S_FileLeafName
            // Example with old C:\a\b and new C:\a\c: @old2 is C:\a\b\ (7 characters). A child
            // C:\a\b\d keeps substr from position 8, "d", and becomes C:\a\c\d. The trailing
            // separator stops a sibling such as C:\a\bb from counting as a child.
            dbParameters[idx++].Value = parameters.OldPath + Path.DirectorySeparatorChar;
            dbParameters[idx++].Value = parameters.NewPath + Path.DirectorySeparatorChar;
            // Path.Combine appends the separator and %, giving C:\a\b\% in the example. The
            // escaping keeps any % or _ in folder names literal.
            dbParameters[idx++].Value = Path.Combine(EscapeLike(Parameters.OldPath), "%");

            s_logger.LogDbParameters(GetType().Name, dbParameters);
        }

        /// <summary>
        /// LIKE の特殊文字をエスケープ文字 '!' でエスケープする。
        /// </summary>
        private static string EscapeLike(string value)
        {
            // ! is doubled first so the escapes added afterwards are not escaped again; for
            // example, 50%_! becomes 50!%!_!!. value must not be null.
            return value.Replace("!", "!!").Replace("%", "!%").Replace("_", "!_");
        }

        #endregion //Methods

        /// <summary>引数格納クラス。</summary>
        public class Param
        {
            #region AutoProperty: NewPath -。
            /// <summary>
            /// NewPath
            /// </summary>
            public string NewPath
            {
                // A separator is appended to it to build the replacement prefix for descendants.
                get;
                set;
            }
            #endregion //AutoProperty

            #region AutoProperty: NewName -。
            /// <summary>
            /// NewName
            /// </summary>
            public string NewName
            {
                // Written to both name columns, and in normalized form to S_FileLeafName.
                get;
                set;
            }
            #endregion //AutoProperty

            #region AutoProperty: OldPath -。
            /// <summary>
            /// OldPath
            /// </summary>
            public string OldPath
            {
                // Matched exactly for the folder's own row and, escaped, as a prefix pattern for
                // its descendants.
                get;
                set;
            }
            #endregion //AutoProperty
        }
    }
}
