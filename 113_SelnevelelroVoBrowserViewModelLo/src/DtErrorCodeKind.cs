namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// Whose class number an error code carries. Each value is the stack frame index that
    /// CDtBrowserErrorCodeManager.GetPropertyNumber(string, int) reads the class from, counted
    /// from the method that makes the call.
    /// </summary>
    public enum DtErrorCodeKind
    {
        /// <summary>
        /// The class of the item operation that builds the error code (frame 1, the calling
        /// method itself), the same class whose namespace gives the module ID.
        /// </summary>
        Item = 1,
    }
}
