/*
 * Builds a parameterized INSERT into the Folder table once per closed generic type, and registers
 * one DbParameter for each column after the first. Subclasses only have to supply values by
 * position. Both the SQL text and the parameter list leave out column 0, which keeps placeholders
 * and parameters in step.
 */
using System.Text;

using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;

namespace Selnevel.elroVo.DMS.DBManager.DAO.DMConvert
{
    /// <summary>
    /// DMDescriptionMラージコンテントフォルダ情報挿入クラス
    /// </summary>
    public abstract class CDtAbstractInsertFolder<TParam> : CDtDaoCommandNonQuery<TParam>
        where TParam : new()
    {
        #region 定数
        private const string TABLE_NAME = "Folder";

        /// <summary>
        /// INSERT文を作る
        /// </summary>
        /// <param name="table">テーブル名</param>
        /// <returns>INSERT文</returns>
        internal static string CreateSQL(string table)
        {
            // Produces INSERT ... (columns) VALUES (@columns ). The 1 passed to both AppendCols
            // calls matches the loop in CreateParameters that starts at index 1. COMMAND must stay
            // declared after COLUMNES, because static initializers run in text order and CreateSQL
            // would otherwise receive a null array.
            return DaoUtility.AppendCols(
                        DaoUtility.VALUES(
                            DaoUtility.AppendCols(
                                            DaoUtility.INSERT(new StringBuilder(), table)
                                                .Append("("), COLUMNES, 1).Append(")"))
                                .Append("("), "@", COLUMNES, 1)
                                .Append(" )").ToString();
        }

        /// <summary>
        /// カラムの名前
        /// </summary>
        private static readonly string[] COLUMNES = CDtCreateFolderTable.COLUMNES;

        /// <summary>
        /// カラムのデータ型
        /// </summary>
        private static readonly System.Data.DbType[] COLUMNES_TYPE = CDtCreateFolderTable.COLUMNES_TYPE;

        /// <summary>
        /// SQLの作成
        /// </summary>
        private static readonly string COMMAND = CreateSQL(TABLE_NAME);
        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        protected CDtAbstractInsertFolder()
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
            // 先頭カラムのパラメータは設定不要のため抜く
            for (int i = 1; i < COLUMNES.Length; i++)
            {
                // Collection slot i-1 holds column i. For example, with columns A, B and C the
                // collection is @B at slot 0 and @C at slot 1, so subclasses that set values by
                // index start at the second column.
                ParameterAdd("@" + COLUMNES[i], COLUMNES_TYPE[i]);
            }
        }
    }
}
