namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// Factory class for IDtDesktopDocumentModelWrapper
    /// </summary>
    public static class CDtDesktopDocumentModelWrapperCreator
    {
        #region public methods

        #region CreateInstance
        /// <summary>
        /// Creates and initializes an instance of CDtDesktopDocumentModelAdapter class.
        /// </summary>
        /// <returns>The created instance of CDtDesktopDocumentModelAdapter class.</returns>
        public static IDtDesktopDocumentModelWrapper CreateInstance()
        {
            // Each call returns a new adapter. Callers only see the wrapper interface, so the
            // concrete class can change here without changing them.
            return new CDtDesktopDocumentModelAdapter();
        }
        #endregion

        #endregion
    }
}
