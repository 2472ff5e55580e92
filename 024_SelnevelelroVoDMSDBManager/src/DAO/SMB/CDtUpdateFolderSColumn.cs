/*
 * Writes the normalized leaf name into S_FileLeafName of the Folder row with a given FolderId.
 * CDtUpdateAllFolderSColumn keeps one instance for a whole reader and only changes its Param
 * between executions. The parameters declared in CreateParameters and the values written in
 * SetDbParameters are matched by position.
 */
using System;
using System.Linq;
using System.Text;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;
using System.Data.Common;

namespace Selnevel.elroVo.DMS.DBManager.DAO.SMB
{
    /// <summary>
    /// [cClass]
    /// [概  要] 管理情報の設定を更新するDbCommandの取得クラス。
    /// [責  務] 属性情報を更新するSQLを組み立てる。
    /// </summary>
    public class CDtUpdateFolderSColumn : CDtDaoCommandNonQuery<CDtUpdateFolderSColumn.Param>
    {
        /// <summary>
        /// [cClass]
        /// [概  要] パラメータ構造体
        /// [責  務] パラメータをまとめる。
        /// </summary>
        public class Param
        {
            /// <summary>フォルダID</summary>
            public Int64 FolderId { set; get; }
            /// <summary>更新ファイル名(正規化済み)</summary>
            public string S_FileLeafName { get; set; }
        };

        #region SQL文定義

        /// <summary>コマンド</summary>
        public override string CommandText
        {
            get
            {
                return COMMAND;
            }
        }

        /// <summary>SQL</summary>
        private static readonly string COMMAND = DaoUtility.WHERE(
            DaoUtility.AppendUpdateCol(DaoUtility.UPDATE_SET(new StringBuilder(), "Folder"), CDtCreateFolderTable.Columns.S_FileLeafName)).Append(CDtCreateFolderTable.Columns.FolderId).Append(" = @").Append(CDtCreateFolderTable.Columns.FolderId).ToString();
        #endregion

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CDtUpdateFolderSColumn()
            : base(false)
        { }
        /// <summary>
        /// [cMethod]
        /// [機  能] パラメータの初期化を行う。
        /// </summary>
        protected override Param NewParameters() {
            return new Param();
        }

        /// <summary>
        /// [cMethod]
        /// [機  能] パラメータの定義を行う。
        /// </summary>
        protected override void CreateParameters() {
            // Position 0 is FolderId and position 1 is S_FileLeafName; SetDbParameters depends on
            // this order.
            parameterAdd(CDtCreateFolderTable.Columns.FolderId);
            parameterAdd(CDtCreateFolderTable.Columns.S_FileLeafName);
        }
        /// <summary>
        /// ParameterAddを呼びやすいように
        /// </summary>
        private void parameterAdd(CDtCreateFolderTable.Columns col) {
            // Names the parameter '@' plus the enum member name, and takes its type from
            // COLUMNES_TYPE at the enum's integer value.
            this.ParameterAdd("@" + col, CDtCreateFolderTable.COLUMNES_TYPE[(int)col]);
        }

        /// <summary>
        /// [cMethod]
        /// [機  能] パラメータの設定
        /// </summary>
        protected override void SetDbParameters(DbParameterCollection dbParameters, Param parameters) {
            if (dbParameters == null) throw new ArgumentNullException("dbParameters");
            if (parameters == null) throw new ArgumentNullException("parameters");
            // Fills the positions in the same order that CreateParameters declared them.
            int a_num = 0;
            dbParameters[a_num++].Value = parameters.FolderId;
            dbParameters[a_num++].Value = parameters.S_FileLeafName;
        }
    }
}
