namespace Selnevel.elroVo.Editor.Integrate.DocumentImport
{
    /// <summary>
    /// Define the error code
    /// </summary>
    public enum DtErrorCode
    {
        /// <summary>
        /// None is zero, so a default-initialized DtErrorCode means no error.
        /// </summary>
        None = 0,     
        ImportError = 1
    }
    /// <summary>
    /// The status of the input password action.
    /// </summary>
    public enum DtInputPasswordStatus
    {
        /// <summary>
        /// None.
        /// </summary>
        None = 0,

        /// <summary>
        /// Try again.
        /// </summary>
        Try = 2,

        /// <summary>
        /// Failed.
        /// </summary>
        Fail = 3,

        /// <summary>
        /// Cancel.
        /// </summary>
        Cancel = 4,


    }
}
