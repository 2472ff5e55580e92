namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// Error kinds of the monitor target file checks. Each value is the stack frame index that
    /// CDtBrowserErrorCodeManager.GetProperty(string, int) reads the error code's class from,
    /// counted from the method that makes the call (1 = that method's own class).
    /// </summary>
    public enum DtFileCheckErrorType
    {
        /// <summary>
        /// The monitored folder path cannot be used: the code names the checking class itself.
        /// </summary>
        FolderPathIsMissing = 1,

        /// <summary>
        /// A file check in a public entry method failed: the code names that method's caller.
        /// </summary>
        FileIsNotFound = 2,

        /// <summary>
        /// Reading the monitor files in a helper of an entry method failed: the code names the
        /// entry method's caller.
        /// </summary>
        FileIsRead = 3,
    }
}
