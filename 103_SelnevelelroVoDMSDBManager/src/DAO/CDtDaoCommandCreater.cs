/*
 * Abstract factory the controller asks for commands: table creation for new or rebuilt files,
 * table validation for existing ones, and per-message commands.
 */
using Selnevel.elroVo.DMS.Utility.DBManager;

namespace Selnevel.elroVo.DMS.DBManager.DAO
{
    /// <summary>
    /// DBアクセス用のコマンドクラスを作るクラス、オーバーライドして呼ばれる
    /// Commandオブジェクトを作る窓口になる。
    /// </summary>
    public abstract class CDtDaoCommandCreater {

        // ORMAP
        public abstract CDtDaoCommand CreateInitializeTablesCommand();

        public abstract CDtDaoCommand ValidateTablesCommand();

        public abstract CDtDaoCommand CreateDaoCommand(DtMessageType type);

    }
}
