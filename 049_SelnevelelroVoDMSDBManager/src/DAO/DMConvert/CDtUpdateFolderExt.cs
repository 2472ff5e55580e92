/*
 * Sets the FolderColor of the Folder row identified by FolderId. The UPDATE text is built once in
 * a static field. Two DbParameters are registered with names derived from the column enum, and
 * SetDbParameters fills them by position in the order they were registered.
 */
using System;
using System.Data.Common;
using System.Text;

using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;

namespace Selnevel.elroVo.DMS.DBManager.DAO.DMConvert
{
    /// <summary>
    /// フォルダ拡張情報を更新
    /// </summary>
    public class CDtUpdateFolderExt : CDtDaoCommandNonQuery<CDtUpdateFolderExt.Param>
    {
        #region 定数
        private const string TABLE_NAME = "Folder";

        /// <summary>
        /// SQLの作成
        /// </summary>
        private static readonly string COMMAND = DaoUtility.WHERE(DaoUtility.UPDATE_SET(new StringBuilder(),
                                                            TABLE_NAME)
                                                                .Append(CDtCreateFolderTable.Columns.FolderColor)
                                                                .Append("=@")
                                                                .Append(CDtCreateFolderTable.Columns.FolderColor))
                                                        .Append(CDtCreateFolderTable.Columns.FolderId)
                                                        .Append("=@")
                                                        .Append(CDtCreateFolderTable.Columns.FolderId).ToString();
        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtUpdateFolderExt()
            :
            base(false)
        {
        }

        /// <summary>
        /// SQLコマンドテキストのプロパティ
        /// </summary>
        public override string CommandText
        {
            get
            {
                return COMMAND;
            }
        }

        /// <summary>
        /// パラメータを宣言して返す
        /// </summary>
        /// <returns>パラメータ</returns>
        protected override Param NewParameters()
        {
            // There is no default, so callers must assign Parameters before execution, or
            // SetDbParameters throws ArgumentNullException.
            return null;
        }

        /// <summary>
        /// DbParameterのコレクションの作成
        /// </summary>
        protected override void CreateParameters()
        {
            // Registered as FolderId then FolderColor, the opposite of their order in the SQL
            // text. SetDbParameters follows this registration order, not the SQL order.
            ParameterAdd(CDtCreateFolderTable.Columns.FolderId);
            ParameterAdd(CDtCreateFolderTable.Columns.FolderColor);
        }

        private void ParameterAdd(CDtCreateFolderTable.Columns val)
        {
            // The enum member name becomes the parameter name, so Columns.FolderColor gives
            // @FolderColor, the same text the SQL gets when the enum is appended. The enum's
            // numeric value indexes COLUMNES_TYPE for the DbType.
            ParameterAdd("@" + val, CDtCreateFolderTable.COLUMNES_TYPE[(int)val]);
        }

        /// <summary>
        /// パラメータの値を設定
        /// </summary>
        /// <param name="dbParameters">DBパラメータコレクション</param>
        /// <param name="parameters">INSERT、UPDATE、DELETEパラメータ</param>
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

            int i = 0;
            // Slot 0 is FolderId and slot 1 is FolderColor, matching CreateParameters.
            dbParameters[i++].Value = parameters.FolderId;
            dbParameters[i++].Value = parameters.FolderColor;
        }

        /// <summary>
        /// DM-Convertフォルダ拡張情報更新クラスのパラメータを保持する入れ物
        /// </summary>
        public class Param
        {
            /// <summary>
            /// DBに登録されているパス
            /// </summary>
            public string Path { get; set; }

            /// <summary>
            /// フォルダＩＤ。
            /// Folder.Folder_Id
            /// </summary>
            public long FolderId { get; set; }

            /// <summary>
            /// フォルダ色。
            /// </summary>
            public string FolderColor { get; set; }
        }
    }
}
