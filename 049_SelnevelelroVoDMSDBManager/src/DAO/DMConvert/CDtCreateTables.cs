/*
 * Collects the seven table-creation commands (Folder, Document, Thumbnail, Annotation, UserIndex,
 * TempFolder and TempDocument) into one multi-statement command. CDtDaoCommandCreaterConvert
 * returns it for table initialisation.
 */
using System.Data.Common;

namespace Selnevel.elroVo.DMS.DBManager.DAO.DMConvert
{
    /// <summary>
    /// [ConvertPlugin]テーブル・インデックス作成処理
    /// </summary>
    public class CDtCreateTables : CDtDaoCommandMultiNonQuery
    {
        #region Static Fields
        /// <summary>
        /// Static, so every CDtCreateTables shares these same command objects, built once when the
        /// type initialises. The list matches the seven tables that CDtValidateSelect probes.
        /// </summary>
        private static readonly CDtDaoCommandNonQuery[] COMMANDS = new CDtDaoCommandNonQuery[] {
                                                                                                    new CDtCreateFolderTable(),
                                                                                                    new CDtCreateDocTable(),
                                                                                                    new CDtCreateThumbnailTable(),
                                                                                                    new CDtCreateAnnotationTable(),
                                                                                                    new CDtCreateUserIndexTable(),
                                                                                                    new CDtCreateTempFolderTable(),
                                                                                                    new CDtCreateTempDocTable()
                                                                                               };
        #endregion

        /// <summary>
        /// コンストラクター
        /// </summary>
        public CDtCreateTables()
            : base(false)
        {
        }

        /// <summary>
        /// 実行するSQLを返します。
        /// </summary>
        /// <returns>SQL配列</returns>
        public override CDtDaoCommandNonQuery[] Commands()
        {
            // Returns the shared array itself, not a copy, so a caller that replaces an element
            // changes it for every instance.
            return COMMANDS;
        }
    }
}
