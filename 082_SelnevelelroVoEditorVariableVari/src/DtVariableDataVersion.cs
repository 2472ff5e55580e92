/*
 * Three data version values; Same is 0 and so the default.
 */
namespace Selnevel.elroVo.Editor.Variable.VariableLib
{
    /// <summary>
    /// 可変文書のデータバージョン
    /// </summary>
    public enum DtVariableDataVersion
    {
        Same = 0,
        
        Lower,

        Upper
    }
}
