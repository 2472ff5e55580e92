/*
 * Maps a message type to a new data-access command for the SMB store. It also supplies the command
 * that creates all tables and the command that upgrades and validates them. A caller asks this
 * factory for a command and then runs it. Unrecognised types yield null, so every result has to be
 * checked before use.
 */
using Selnevel.elroVo.DMS.DBManager.SMB;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.Utility.DBManager;

namespace Selnevel.elroVo.DMS.DBManager.DAO.SMB
{
    /// <summary>
    /// コマンド作成
    /// </summary>
    public class CDtDaoCommandCreaterSMB
        : CDtDaoCommandCreater
    {
        private static CDtDbmLogging s_log = CDtDbmLogging.GetInstance();

        private CDtDbmLibrarySettingsSMB m_settings;

        #region Property
        /// <summary>
        /// ValidateTablesCommand passes whatever value this holds at call time into the validator,
        /// so it has to be assigned before that call.
        /// </summary>
        internal CDtDbmLibrarySettingsSMB Settings
        {
            get { return m_settings; }
            set { m_settings = value; }
        }
        #endregion

        /// <summary>
        /// テーブルの初期化Command
        /// </summary>
        /// <returns></returns>
        public override CDtDaoCommand CreateInitializeTablesCommand()
        {
            // A new composite is made on each call, but the list of table commands it hands out is
            // one static array shared by all instances.
            return new CDtCreateTables();
        }

        /// <summary>
        /// テーブルの検証Command
        /// </summary>
        /// <returns></returns>
        public override CDtDaoCommand ValidateTablesCommand()
        {
            // If Settings is still null, the returned command throws NullReferenceException when
            // it reads the Crawl flag during execution.
            return new CDtUpgradeAndValidateTable(Settings);
        }

       /// <summary>
        /// MessageTypeからDaoCommandの作成
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public override CDtDaoCommand CreateDaoCommand(DtMessageType type)
        {
            switch (type)
            {
                case DtMessageType.AddDocument:
                    return new CDtInsertDoc();
                case DtMessageType.UpdateDocument:
                    return new CDtUpdateDoc();
                case DtMessageType.DeleteDocument:
                    return new CDtDeleteDoc();
                case DtMessageType.CompUpdate:
                    return new CDtCompUpdate();
                // NotifyAddDocument is handled exactly like AddDocument, by a document insert
                // command.
                case DtMessageType.NotifyAddDocument:
                    return new CDtInsertDoc();
               // Any other type is logged at level 2 and yields null, so callers must test the
               // result before executing it.
               default:
                    s_log.LogComment(2, "MsgToCmd unknown message type. MessageType={0}", type);
                    return null;
            }

        }

     }
}
