/*
 * Three update states; NoUpdate is explicitly 0, making it the default.
 */
namespace Selnevel.elroVo.Editor.Variable.VariableLib
{
    public enum DtVariableDataUpdateStatus
    {
        NoUpdate = 0,

        Update,

        UpdateAndNeedDocumentStructureUpdate
    }
}
