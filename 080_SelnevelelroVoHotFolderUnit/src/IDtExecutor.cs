namespace Selnevel.elroVo.HotFolder.Unit
{
    // HFユニットインターフェイス
    public interface IDtExecutor
    {
        // 実行
        [System.Security.SecurityCritical]
        CDtExecuteResult Execute(CDtExecuteMetaData i_executeMetaData, ExecuteTypes i_mode);
    }
}
