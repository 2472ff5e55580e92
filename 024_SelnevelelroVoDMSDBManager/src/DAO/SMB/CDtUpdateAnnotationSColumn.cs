/*
 * Updates the normalized annotation text of one Annotation row, identified by document id and
 * annotation number. The SQL sets S_Annotation and filters on DocumentId and Num through @-named
 * parameters. CreateParameters declares those three parameters, and SetDbParameters copies a Param
 * into them by position. A caller fills a Param for each row and executes the command.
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
    public class CDtUpdateAnnotationSColumn : CDtDaoCommandNonQuery<CDtUpdateAnnotationSColumn.Param>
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
            /// <summary>注釈番号</summary>
            public int Num { get; set; }
            /// <summary>注釈を正規化</summary>
            public string S_Annotation { get; set; }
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
        private static readonly string COMMAND = DaoUtility.AND(
            DaoUtility.WHERE(DaoUtility.AppendUpdateCol(DaoUtility.UPDATE_SET(new StringBuilder(), "Annotation"), CDtCreateAnnotationTable.Columns.S_Annotation))
            .Append(CDtCreateAnnotationTable.Columns.DocumentId).Append(" = @").Append(CDtCreateAnnotationTable.Columns.DocumentId))
            .Append(CDtCreateAnnotationTable.Columns.Num).Append(" = @").Append(CDtCreateAnnotationTable.Columns.Num).ToString();
        #endregion

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CDtUpdateAnnotationSColumn()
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
            // Declaration order fixes the positions that SetDbParameters writes to: 0 is
            // DocumentId, 1 is Num and 2 is S_Annotation.
            parameterAdd(CDtCreateAnnotationTable.Columns.DocumentId);
            parameterAdd(CDtCreateAnnotationTable.Columns.Num);
            parameterAdd(CDtCreateAnnotationTable.Columns.S_Annotation);
        }
        /// <summary>
        /// ParameterAddを呼びやすいように
        /// </summary>
        private void parameterAdd(CDtCreateAnnotationTable.Columns col) {
            // The name is '@' plus the enum member name, for example @DocumentId, which matches
            // the placeholders in COMMAND. The type comes from COLUMNES_TYPE at the enum's integer
            // value, so that array must follow the enum order.
            this.ParameterAdd("@" + col, CDtCreateAnnotationTable.COLUMNES_TYPE[(int)col]);
        }

        /// <summary>
        /// [cMethod]
        /// [機  能] パラメータの設定
        /// </summary>
        protected override void SetDbParameters(DbParameterCollection dbParameters, Param parameters) {
            if (dbParameters == null) throw new ArgumentNullException("dbParameters");
            if (parameters == null) throw new ArgumentNullException("parameters");
            // Writes by index, so this order must stay identical to CreateParameters. A null
            // S_Annotation is assigned as it is.
            int a_num = 0;
            dbParameters[a_num++].Value = parameters.DocumentId;
            dbParameters[a_num++].Value = parameters.Num;
            dbParameters[a_num++].Value = parameters.S_Annotation;
        }
    }
}
