/*
 * Two coordinate kinds, WPF and PDF, numbered 0 and 1.
 */
namespace Selnevel.elroVo.Editor.Variable.VariableLib
{
    public enum DtCoordinate
    {
        WPF,

        PDF
    }
}
