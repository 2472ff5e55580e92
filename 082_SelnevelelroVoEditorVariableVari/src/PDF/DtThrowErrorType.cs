namespace Selnevel.elroVo.Editor.Variable.VariableLib.PDF
{
    /// <summary>
    /// Error throw type during PDF preview
    /// </summary>
    public enum DtThrowErrorType
    {
        /// <summary>
        /// Return image of thrown error message and complete process
        /// </summary>
        Include,
        /// <summary>
        /// Throw exception and stop process
        /// </summary>
        Except
    }
}
