using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.AnnotationConvertTool
{
    /// <summary>
    /// Error codes of the annotation convert tool: the browser's error codes (module ID of the
    /// caller's namespace, class number of the caller, lower number), built for the class that
    /// calls this manager.
    /// </summary>
    public static class CDtAnnotationConvertToolErrorCodeManager
    {
        #region Constant Values

        /// <summary>
        /// Stack frame of the caller: 0 the browser's manager, 1 this class, 2 its caller.
        /// </summary>
        private const int CALLER_INDEX = 2;

        #endregion

        #region Method

        /// <summary>
        /// Gets the error code for a lower number.
        /// </summary>
        /// <param name="i_lowerData">lower number</param>
        /// <returns>error code</returns>
        public static string GetProperty(string i_lowerData)
        {
            return CDtBrowserErrorCodeManager.Instance.GetProperty(i_lowerData, CALLER_INDEX);
        }

        /// <summary>
        /// Gets the error code for a library return code.
        /// </summary>
        /// <param name="i_returnCode">library return code</param>
        /// <returns>error code</returns>
        public static string GetProperty(int i_returnCode)
        {
            return CDtBrowserErrorCodeManager.GetProperty(i_returnCode, CALLER_INDEX);
        }

        #endregion
    }
}
