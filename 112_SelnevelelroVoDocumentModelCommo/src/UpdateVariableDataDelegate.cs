namespace Selnevel.elroVo.DocumentModel.Common
{
    /// <summary>
    /// 可変印刷に必要なデータの更新を通知するデリゲート
    /// </summary>
    /// <param name="i_updateVariableData">可変印刷に必要なデータ</param>
    public delegate void UpdateVariableDataDelegate(CDtUpdateVariableData i_updateVariableData);
}
