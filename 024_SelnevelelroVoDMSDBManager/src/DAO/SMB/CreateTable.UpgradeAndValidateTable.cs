/*
 * Upgrades the database schema, then checks that every expected table and column exists.
 * CDtUpgradeAndValidateTable first runs an upgrade command. When that returns 0, it resets the
 * pooling interval in the settings and saves them. It then runs CDtValidateSelect, whose zero-row
 * selects raise a DbException if a table or column is missing. Nothing runs when the settings'
 * Crawl flag is false.
 */
using System.Data.Common;
using System.Reflection;
using System.Text;
using Selnevel.elroVo.DMS.DBManager.SMB;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;

namespace Selnevel.elroVo.DMS.DBManager.DAO.SMB
{
    public class CDtUpgradeAndValidateTable : CDtDaoCommandNonQuery
    {
        #region NestedType
        #endregion

        #region Constructor
        /// <summary>
        /// Construct
        /// </summary>
        /// <param name="settings">settings</param>
        public CDtUpgradeAndValidateTable(CDtDbmLibrarySettingsSMB settings)
            :
            base(false)
        {
            // The settings object is kept as given and read only when the command executes.
            m_settings = settings;
        }
        #endregion

        #region Methods
        /// <summary>
        /// This is empty because the command runs no SQL of its own; the work is done by the two
        /// inner commands.
        /// </summary>
        public override string CommandText { get { return ""; } }
        ///<inheritdoc/>
        protected internal override int ExecuteInnerTran(DbConnection con)
        {
            string me = this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name;
            s_log.LogLocalFunctionStart(me, "DbName : {0}", DbName);
            // With Crawl false the method returns -1 before upgrading or validating, and
            // m_settings must be non-null here.
            if (!m_settings.Crawl)
            {
                return -1;
            }
            // A result of 0 from the upgrade command triggers resetting the pooling interval to
            // its default and persisting the settings; any other result leaves them unchanged.
            if (this.InternalExecuteInnerCmd(con, m_upgrade) == 0)
            {
                m_settings.SetDefaultPoolingInterval();
                m_settings.Save();
            }
            try
            {
                // The connected command is disposed after execution, whether it returns or throws.
                using (this.InternalConnectedCmd(con, m_validate))
                {
                    // The value from the validation select becomes the result of the whole
                    // command.
                    return this. InternalExecuteParam(m_validate);
                }
            }
            catch (DbException x)
            {
                // A DbException from the validation, such as one for a missing table or column, is
                // logged and becomes the -1 below; other exception types propagate.
                s_log.LogErrorException(x);
            }
            finally
            {
                // The end log runs on both the successful return and the DbException path.
                s_log.LogLocalFunctionEnd(me, "DbName : {0}", DbName);
            }
            return -1;
        }
        #endregion

        private CDtDbmLibrarySettingsSMB m_settings;
        /// <summary>
        /// Each validator instance creates its own pair of inner commands.
        /// </summary>
        private CDtUpgradeTable m_upgrade = new CDtUpgradeTable();
        private CDtValidateSelect m_validate = new CDtValidateSelect();

        #region Static Fields
        private static CDtDbmLogging s_log = CDtDbmLogging.GetInstance();
        #endregion

    }
    //---------------------------------------------------------------------------------------------------------
    public class CDtValidateSelect :
                 CDtDaoCommandNonQuery
    {
        #region Constructor
        /// <summary>
        /// Construct
        /// </summary>
        public CDtValidateSelect()
            : base(false)
        {
        }
        #endregion

        #region Methods
        public override string CommandText { get { return COMMAND; } }
        #endregion

        #region Static Fields
        /// <summary>
        /// Builds six statements, each a SELECT of every column of one table with LIMIT 0, ended by
        /// semicolons. The nesting is read from the innermost call outward, so the order is Folder,
        /// Document, Annotation, Thumbnail, TempDocument with Document's columns, and TempFolder
        /// with Folder's columns. LIMIT 0 returns no rows but still requires every named table and
        /// column to exist.
        /// </summary>
        private static readonly string COMMAND =
            DaoUtility.LIMIT(DaoUtility.FROM(DaoUtility.AppendCols(DaoUtility.SELECT(DaoUtility.LIMIT(DaoUtility.FROM(DaoUtility.AppendCols(DaoUtility.SELECT(DaoUtility.LIMIT(DaoUtility.FROM(DaoUtility.AppendCols(DaoUtility.SELECT(DaoUtility.LIMIT(DaoUtility.FROM(DaoUtility.AppendCols(DaoUtility.SELECT(DaoUtility.LIMIT(DaoUtility.FROM(DaoUtility.AppendCols(DaoUtility.SELECT(DaoUtility.LIMIT(DaoUtility.FROM(DaoUtility.AppendCols(DaoUtility.SELECT(new StringBuilder()), CDtCreateFolderTable.COLUMNES, 0))
            .Append(CDtCreateFolderTable.TABLE_NAME))
            .Append("0").Append(";")
            ), CDtCreateDocTable.COLUMNES, 0))
            .Append(CDtCreateDocTable.TABLE_NAME))
            .Append("0").Append(";")
            ), CDtCreateAnnotationTable.COLUMNES, 0))
            .Append(CDtCreateAnnotationTable.TABLE_NAME))
            .Append("0").Append(";")
            ), CDtCreateThumbnailTable.COLUMNES, 0))
            .Append(CDtCreateThumbnailTable.TABLE_NAME))
            .Append("0").Append(";")
            ), CDtCreateDocTable.COLUMNES, 0))
            .Append(CDtCreateTempDocTable.TABLE_NAME))
            .Append("0").Append(";")
            ), CDtCreateFolderTable.COLUMNES, 0))
            .Append(CDtCreateTempFolderTable.TABLE_NAME))
            .Append("0").Append(";")
            .ToString();
        #endregion
    }
}
