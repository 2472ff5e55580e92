/*
 * Maps message types from the DB manager to new DAO command objects for the convert database, and
 * supplies that database's table creation and table check commands.
 */
using Selnevel.elroVo.DMS.DBManager.Utility;

namespace Selnevel.elroVo.DMS.DBManager.DAO.DMConvert
{
    /// <summary>
    /// DAOコマンド作成クラス [ConvertPlugin]
    /// </summary>
    public class CDtDaoCommandCreaterConvert : CDtDaoCommandCreater
    {
        /// <summary>
        /// ロガー
        /// </summary>
        private static CDtDbmLogging s_log = CDtDbmLogging.GetInstance();

        /// <summary>
        /// テーブル・インデックス作成命令インスタンスを生成します。
        /// </summary>
        /// <returns>テーブル・インデックス作成命令</returns>
        public override CDtDaoCommand CreateInitializeTablesCommand()
        {
            // Returns a new CDtCreateTables on each call, though its command list is static and
            // shared.
            return new CDtCreateTables();
        }

        /// <summary>
        /// テーブルチェックを行う命令インスタンスを生成します。
        /// </summary>
        /// <returns>テーブルチェック命令</returns>
        public override CDtDaoCommand ValidateTablesCommand()
        {
            // The check probes all seven tables with LIMIT 0 selects.
            return new CDtValidateSelect();
        }

        #region 公開メソッド
        /// <summary>
        /// 原稿情報DBマネージャへ対応するDAO命令インスタンスを生成します。
        /// </summary>
        /// <param name="type">命令の識別子</param>
        /// <returns>対応するDAO命令インスタンス</returns>
        public override CDtDaoCommand CreateDaoCommand(Selnevel.elroVo.DMS.Utility.DBManager.DtMessageType type)
        {
            // Each call returns a fresh instance. Both AddDocument and RenameDocument yield
            // CDtInsertDoc.
            switch (type)
            {
                case Selnevel.elroVo.DMS.Utility.DBManager.DtMessageType.AddDocument:
                    return new CDtInsertDoc();
                case Selnevel.elroVo.DMS.Utility.DBManager.DtMessageType.UpdateDocument:
                    return new CDtUpdateDoc();
                case Selnevel.elroVo.DMS.Utility.DBManager.DtMessageType.DeleteDocument:
                    return new CDtDeleteDoc();
                case Selnevel.elroVo.DMS.Utility.DBManager.DtMessageType.CompUpdate:
                    return new CDtCompUpdate();
                case Selnevel.elroVo.DMS.Utility.DBManager.DtMessageType.RenameDocument:   //ファイル名変更対応
                    return new CDtInsertDoc();     //耐障害性5命令公開後のファイル名変更はINSERTで対応する。
                default:
                    // Unknown types are logged at level 2 with the type and yield null, so callers
                    // must check for null before running the command.
                    s_log.LogComment(2u, "MsgToCmd unknown message type. MessageType={0}", type);
                    return null;
            }
        }
        #endregion
    }
}
