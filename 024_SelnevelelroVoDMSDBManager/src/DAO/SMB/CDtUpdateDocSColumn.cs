/*
 * Writes the normalized leaf name and extension into S_FileLeafName and S_FileExtension of the
 * Document row with a given DocumentId. CDtUpdateAllDocSColumn reuses one instance for a whole
 * reader, setting Param for each row and executing it. CreateParameters declares the parameters
 * and SetDbParameters fills them by position, so the two methods share one ordering.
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
    public class CDtUpdateDocSColumn : CDtDaoCommandNonQuery<CDtUpdateDocSColumn.Param>
    {
        /// <summary>
        /// [cClass]
        /// [概  要] パラメータ構造体
        /// [責  務] パラメータをまとめる。
        /// </summary>
        public class Param
        {
            /// <summary>文書ID</summary>
            public Int64 DocumentId { set; get; }
            /// <summary>更新ファイル名(正規化済み)</summary>
            public string S_FileLeafName { get; set; }
            /// <summary>更新ファイル拡張子(正規化済み)</summary>
            public string S_FileExtension { get; set; }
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
            DaoUtility.AppendUpdateCol(DaoUtility.AppendUpdateCol(DaoUtility.UPDATE_SET(new StringBuilder(), "Document"),
            CDtCreateDocTable.Columns.S_FileLeafName).Append(","), CDtCreateDocTable.Columns.S_FileExtension)).Append(CDtCreateDocTable.Columns.DocumentId).Append(" = @").Append(CDtCreateDocTable.Columns.DocumentId).ToString();
        #endregion

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CDtUpdateDocSColumn()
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
            // Positions 0 to 2 are DocumentId, S_FileLeafName and S_FileExtension, in that order.
            parameterAdd(CDtCreateDocTable.Columns.DocumentId);
            parameterAdd(CDtCreateDocTable.Columns.S_FileLeafName);
            parameterAdd(CDtCreateDocTable.Columns.S_FileExtension);
        }
        /// <summary>
        /// ParameterAddを呼びやすいように
        /// </summary>
        private void parameterAdd(CDtCreateDocTable.Columns col) {
            // '@' plus the enum name gives placeholders such as @S_FileLeafName. COLUMNES_TYPE is
            // indexed by the enum's numeric value.
            this.ParameterAdd("@" + col, CDtCreateDocTable.COLUMNES_TYPE[(int)col]);
        }

        /// <summary>
        /// [cMethod]
        /// [機  能] パラメータの設定
        /// </summary>
        protected override void SetDbParameters(DbParameterCollection dbParameters, Param parameters) {
            if (dbParameters == null) throw new ArgumentNullException("dbParameters");
            if (parameters == null) throw new ArgumentNullException("parameters");
            // The index order mirrors CreateParameters, so adding a column needs a matching line
            // in both methods.
            int a_num = 0;
            dbParameters[a_num++].Value = parameters.DocumentId;
            dbParameters[a_num++].Value = parameters.S_FileLeafName;
            dbParameters[a_num++].Value = parameters.S_FileExtension;
        }
    }
}
