/*
 * A configurable UPDATE command. The caller builds SQL with CreateQuery and passes it to the
 * constructor, together with a table's column names and types, the indexes of the columns to bind,
 * and a delegate that fills the values. CreateParameters declares one @-named parameter per entry
 * of ParamList, and SetDbParameters hands the collection to the delegate. CDtUpgradeTable uses it
 * to set thumbnail dates.
 */
using System.Linq;
using System.Text;
using System.Data.Common;
using System.Data;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;
using Selnevel.elroVo.DMS.DBManager.SMB;

namespace Selnevel.elroVo.DMS.DBManager.DAO.SMB
{
    /// <summary>
    /// [cClass]
    /// [概  要] 管理情報の設定を更新するDbCommandの取得クラス。
    /// [責  務] 属性情報を更新するSQLを組み立てる。
    /// </summary>
    public class CDtUpdateSpecifiedColumn : CDtDaoCommandNonQuery<CDtDbmItemInfo>
    {
        #region プロパティ
        /// <summary> 列名の列 </summary>
        internal string[] Columns { get; set; }
        /// <summary> 列名のタイプ列 </summary>
        internal DbType[] ColumnsType { get; set; }
        /// <summary> 更新するパラメータのプロパティリスト </summary>
        internal int[] ParamList { get; set; }
        /// <summary> パラメータ設定関数 </summary>
        internal SetDbParametersDelegate SetDbParamDelegate { get; set; }

        #endregion
        /// <summary>
        /// パラメータ設定用デリゲート
        /// </summary>
        /// <param name="dbParameters">入力</param>
        /// <param name="parameters">入力</param>
        internal delegate void SetDbParametersDelegate(DbParameterCollection dbParameters, CDtDbmItemInfo parameters);

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        internal CDtUpdateSpecifiedColumn(string i_command, string[] i_columns, DbType[] i_type, int[] i_params, SetDbParametersDelegate i_delegate)
            : base(false,i_command)
        {
            // The SQL goes to the base constructor before these properties are assigned, so
            // anything that runs during base construction sees them as null. ReCreateParameters
            // declares the parameters afterwards.
            Columns = i_columns;
            ColumnsType = i_type;
            ParamList = i_params;
            SetDbParamDelegate = i_delegate;
        }

        #region SQL文定義

        /// <summary>コマンド</summary>
        public override string CommandText
        {
            get
            {
                // Empty here; the statement text is passed to the base constructor instead.
                return string.Empty;
            }
        }

        #endregion

        /// <summary>
        /// SQL文を作成する 
        /// </summary>
        public static string CreateQuery(string i_table,string[] i_columns,string i_where)
        {
            // Appends i_columns starting at index 0, then appends i_where verbatim. i_where must
            // therefore carry its own WHERE keyword, as CDtUpgradeTable builds it with
            // DaoUtility.WHERE.
            var a_builder = new StringBuilder();
            DaoUtility.AppendUpdateCols(DaoUtility.UPDATE_SET(a_builder, i_table), i_columns, 0).Append(i_where);
            return a_builder.ToString();
        }
        /// <summary>
        /// [cMethod]
        /// [機  能] パラメータの初期化を行う。
        /// </summary>
        protected override CDtDbmItemInfo NewParameters()
        {
            return new CDtDbmItemInfo();
        }

        /// <summary>
        /// [cMethod]
        /// [機  能] パラメータの定義を行う。
        /// </summary>
        protected override void CreateParameters()
        {
            // With no ParamList, no parameters are declared; this covers a call made before the
            // constructor body runs.
            if (ParamList == null) return;
            for (int i = 0; i < ParamList.Length;i++ ) 
                ParameterAdd("@" + Columns[ParamList[i]], ColumnsType[ParamList[i]]);
        }

        /// <summary>
        /// [cMethod]
        /// [機  能] パラメータの設定
        /// </summary>
        protected override void SetDbParameters(DbParameterCollection dbParameters, CDtDbmItemInfo parameters)
        {
            // Without a delegate, the parameter values are left untouched.
            if (SetDbParamDelegate != null) SetDbParamDelegate(dbParameters, parameters);
        }

        /// <summary>
        /// パラメータを再作成する
        /// </summary>
        public void ReCreateParameters() {
            // Lets a caller declare the parameters after the constructor has assigned Columns,
            // ColumnsType and ParamList.
            CreateParameters();
        }
    }
}
