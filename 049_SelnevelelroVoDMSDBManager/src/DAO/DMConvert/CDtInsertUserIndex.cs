/*
 * Inserts user index properties for one document into the UserIndex table, one row per
 * CDtIwzProperty. The caller sets DocumentId and passes the property array to SetParameters.
 * SetDbParameters fills the values for a single property, with DocumentId shared by all of them,
 * and ExecuteDb runs the insert. Unlike the Folder insert, every column including the first
 * appears in both the SQL and the parameter list.
 */
using System;
using System.Data.Common;
using System.Text;

using Selnevel.iW.Common.Library.IO;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;

namespace Selnevel.elroVo.DMS.DBManager.DAO.DMConvert
{
    /// <summary>
    /// Ｍ統合機能のDocumentMapperでＤＭＳ文書を取得する際に使われるＤＭＳ文書のインデックス情報の挿入クラス
    /// </summary>
    public class CDtInsertUserIndex : CDtAbstractDaoCommand<CDtIwzProperty[], CDtIwzProperty, int>
    {
        #region メンバ変数
        /// <summary>
        /// ログ関連
        /// </summary>
        private static CDtDbmLogging s_logger = CDtDbmLogging.GetInstance();
        #endregion

        #region 定数
        private const string TABLE_NAME = "UserIndex";

        /// <summary>
        /// カラムの名前
        /// </summary>
        private static readonly string[] D = CDtCreateUserIndexTable.COLUMNES;

        /// <summary>
        /// カラムのデータ型
        /// </summary>
        private static readonly System.Data.DbType[] DT = CDtCreateUserIndexTable.COLUMNES_TYPE;

        /// <summary>
        /// INSERT文
        /// </summary>
        private static readonly string COMMAND =
            DaoUtility.AppendCols(
                    DaoUtility.VALUES(
                        DaoUtility.AppendCols(
                                    DaoUtility.INSERT(new StringBuilder(), TABLE_NAME)
                                        .Append("("), D, 0).Append(")"))
                            .Append("("), "@", D, 0).Append(");").ToString();
        #endregion

        /// <summary>
        /// Shared by every row of one batch. It must be set before execution, because
        /// SetDbParameters reads it for each property.
        /// </summary>
        internal long DocumentId { get; set; }

        #region パラメータの作成と値の設定
        /// <summary>
        /// 子クラス用overrideメソッド
        /// パラメータを生成して返却します
        /// </summary>
        /// <returns>パラメータ</returns>
        protected override CDtIwzProperty[] NewParameters()
        {
            // There is no default array; callers provide the properties through SetParameters.
            return null;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtInsertUserIndex()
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
        /// パラメータDBパラメータコレクション作成
        /// </summary>
        protected override void CreateParameters()
        {
            // Registers one parameter per column starting at index 0, matching the 0 start used
            // for the INSERT text, so slot k holds column D[k].
            for (int i = 0; i < D.Length; i++)
            {
                ParameterAdd("@" + D[i], DT[i]);
            }
        }

        /// <summary>
        /// パラメータの値を設定
        /// </summary>
        /// <param name="dbParameters">DBパラメータコレクション</param>
        /// <param name="parameters">INSERTパラメータ</param>
        protected override void SetDbParameters(DbParameterCollection dbParameters, CDtIwzProperty parameters, int index)
        {
            if (dbParameters == null)
            {
                throw new ArgumentNullException("dbParameters");
            }

            // A null element in the property array throws here.
            if (parameters == null)
            {
                throw new ArgumentNullException("parameters");
            }

            // Values are written by slot: document id, name, type name, raw value, then
            // search-normalized value. This order must line up with the first five columns of D.
            int i = 0;
            dbParameters[i++].Value = DocumentId;
            dbParameters[i++].Value = parameters.Name;
            dbParameters[i++].Value = parameters.TypeName;
            dbParameters[i++].Value = parameters.Value;
            // The value is stored twice; this second copy goes through CIwString.ToSearchNormalize
            // for searching.
            dbParameters[i++].Value = CIwString.ToSearchNormalize(parameters.Value);

            s_logger.LogDbParameters(GetType().Name, dbParameters);
        }
        #endregion

        #region インデックスの挿入
        /// <summary>
        /// sql実行処理
        /// </summary>
        /// <param name="cmd">sqlコマンド</param>
        protected internal override int ExecuteDb(DbCommand cmd)
        {
            if (cmd == null)
            {
                throw new ArgumentNullException("cmd");
            }

            // Returns the affected-row count reported by ExecuteNonQuery for the single-row
            // INSERT.
            return cmd.ExecuteNonQuery();
        }
        #endregion
    }
}
