namespace Selnevel.elroVo.Common.AddIn.Therefore
{
    /// <summary>
    /// What a function start or end log entry of the add-in says about the function's parameters
    /// (the format passed on to CIwLogger.LogFunctionStart and LogFunctionEnd).
    /// </summary>
    internal static class ParameterMetadatas
    {
        /// <summary>
        /// No parameters are logged: no format.
        /// </summary>
        internal const string None = null;
    }
}
