/*
 * Builds one parameterized INSERT for the Folder column set and binds its parameters, for
 * subclasses to run as a non-query. CreateSQL writes the column list and an "@"-prefixed value
 * list from the shared Folder column array, and CreateParameters adds one typed parameter per
 * column in that same order; both skip index 0. Subclasses supply only how their parameter object
 * fills these slots, by position.
 */
using System.Text;

using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;

namespace Selnevel.elroVo.DMS.DBManager.DAO.SMB
{
    /// <summary>
    /// [SMB]Folderテーブルへの登録処理
    /// </summary>
    /// <typeparam name="TParam">パラメータの型</typeparam>
    public abstract class CDtAbstractInsertFolder<TParam> : CDtDaoCommandNonQuery<TParam>
        where TParam : new()
    {
        #region 定数
        /// <summary>
        /// 登録先テーブル
        /// </summary>
        private const string TABLE_NAME = CDtCreateFolderTable.TABLE_NAME;

        /// <summary>
        /// INSERT INTO テーブル(FileLeafName,...,CrawlState) VALUES (@FileLeafName,...,@CrawlState) を作る。
        /// FolderId は AUTOINCREMENT なので列にもパラメータにも含めない。
        /// </summary>
        /// <param name="table">テーブル名(Folder または TempFolder)</param>
        /// <returns>SQL文</returns>
        internal static string CreateSQL(string table)
        {
            // The inner AppendCols writes the column names from index 1 between the first
            // parentheses, VALUES follows, and the outer AppendCols repeats the same names with an
            // "@" prefix. The column list always comes from the Folder definition, whatever table
            // name is passed.
            return DaoUtility.AppendCols(
                        DaoUtility.VALUES(
                            DaoUtility.AppendCols(
                                            DaoUtility.INSERT(new StringBuilder(), table)
                                                .Append("("), COLUMNES, 1).Append(")"))
                                .Append("("), "@", COLUMNES, 1)
                                .Append(" )").ToString();
        }

        /// <summary>
        /// Folderテーブルの列
        /// </summary>
        private static readonly string[] COLUMNES = CDtCreateFolderTable.COLUMNES;

        /// <summary>
        /// Folderテーブルの列の型
        /// </summary>
        private static readonly System.Data.DbType[] COLUMNES_TYPE = CDtCreateFolderTable.COLUMNES_TYPE;

        /// <summary>
        /// SQL文
        /// </summary>
        private static readonly string COMMAND = CreateSQL(TABLE_NAME);
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        protected CDtAbstractInsertFolder()
            : base(false)
        {
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// SQL文
        /// </summary>
        public override string CommandText
        {
            // COMMAND is built once for each closed generic type. Static field initializers run in
            // text order, so COLUMNES must stay declared above COMMAND; otherwise CreateSQL would
            // see a null array.
            get { return COMMAND; }
        }
        #endregion

        #region メソッド
        /// <summary>
        /// パラメータ作成(FolderId を除く列の順)
        /// </summary>
        protected override void CreateParameters()
        {
            // Starting at 1 matches the start index given to AppendCols, so parameter i-1 binds
            // column i. COLUMNES and COLUMNES_TYPE must have the same length and be indexed alike.
            for (int i = 1; i < COLUMNES.Length; i++)
            {
                ParameterAdd("@" + COLUMNES[i], COLUMNES_TYPE[i]);
            }
        }
        #endregion
    }
}
