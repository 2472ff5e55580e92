/*
 * Builds the shared INSERT for the Document table. folder_id is not bound directly: its value is a
 * subquery on Folder that matches @encoded_abs_location, so a caller passes the folder path
 * instead of its id. CreateSQL runs once, in the static initializer of COMMAND, and CommandText
 * returns that string. CreateParameters declares the location parameter first, then one parameter
 * for each Document column from file_leaf_name onward, in enum order.
 */
using System.Data;
using System.Text;
using Selnevel.elroVo.DMS.DBManager.DAO.DMConvert;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;

namespace Selnevel.elroVo.DMS.DBManager.DAO.DMConvert
{
    /// <summary>
    /// [DMConvert]DocumentTABLEが登録される操作の共通処理
    /// </summary>
    public abstract class CDtAbstractInsertDoc<TParam> : CDtDaoCommandNonQuery<TParam>
        where TParam : new()
    {
        #region 定数
        private const string F_TABLE_NAME = "Folder";

        private const string TABLE_NAME = "Document";
        #endregion

        #region 静的フィールド
        /// <summary>
        /// Document column names in enum order. Index 0, document_id, is left out of the INSERT so
        /// the autoincrement key assigns it. Index 1, folder_id, is filled by the subquery.
        /// </summary>
        private static readonly string[] D = CDtCreateDocTable.COLUMNES;

        private static readonly DbType[] DT = CDtCreateDocTable.COLUMNES_TYPE;

        /// <summary>
        /// Folder types are indexed by CDtCreateFolderTable.Columns; entry 3 gives the location
        /// parameter its String type.
        /// </summary>
        private static readonly DbType[] FT = CDtCreateFolderTable.COLUMNES_TYPE;

        static internal string CreateSQL(string fTable, string dTable)
        {
            // The column list starts at index 1 but the value list starts at index 2, because
            // folder_id's value is the parenthesised subquery placed first among the values. The
            // two lists stay aligned only while Document keeps folder_id at index 1.
            return DaoUtility.AppendCols( // ,
                DaoUtility.WHERE( // WHERE
                    DaoUtility.FROM( // FROM
                        DaoUtility.SELECT( // SELECT 
                            DaoUtility.VALUES( // VALUES
                                DaoUtility.AppendCols( // )
                                    DaoUtility.INSERT(new StringBuilder(), dTable).Append("("), // INSERT INTO Document(
                                    D,
                                    1).Append(")")).Append("(").Append("(")) // ((
                            .Append(CDtCreateFolderTable.Columns.FolderId)) // folder_id
                        .Append(fTable)) // Folder
                        .Append(CDtCreateFolderTable.Columns.EncodedAbsLocation) // encoded_abs_location
                        .Append("=@").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation) // =@encoded_abs_location
                        .Append("),"),
                    "@", // @
                    D,
                    2).Append(");") // @file_leaf_name);
                .ToString();
        }
        #endregion

        /// <summary>
        /// SQLコマンド
        /// </summary>
        private static readonly string COMMAND = CreateSQL(F_TABLE_NAME, TABLE_NAME);

        #region コンストラクター
        /// <summary>
        /// コンストラクター
        /// </summary>
        protected CDtAbstractInsertDoc()
            : base(false)
        {
        }
        #endregion

        #region 公開プロパティ
        /// <summary>
        /// 実行するSQLの文字列表現を返します。
        /// </summary>
        public override string CommandText
        {
            get
            {
                return COMMAND;
            }
        }
        #endregion

        #region 保護メソッド
        /// <summary>
        /// DBパラメータ作成処理
        /// </summary>
        protected override void CreateParameters()
        {
            this.ParameterAdd("@" + CDtCreateFolderTable.Columns.EncodedAbsLocation, FT[(int)CDtCreateFolderTable.Columns.EncodedAbsLocation]);
            // Starts at 2 to match the value list built by CreateSQL. With 30 Document columns
            // this adds 28 parameters after the location one, 29 in all, each typed from DT at the
            // same index.
            for (int i = 2; i < D.Length; i++)
            {
                this.ParameterAdd("@" + D[i], DT[i]);
            }
        }
        #endregion
    }
}
