namespace Selnevel.elroVo.Binder.PrintTemplate
{
    using Selnevel.iW.Common.Library.Log;

    /// <summary>
    /// Defines class.
    /// </summary>
    internal static class CDtDefines
    {
        /// <summary>
        /// The identifier which is used by a elroVo module.
        /// </summary>
        public const string MODULE_ID = "BPT";

        /// <summary>
        /// The identifier which is used by a iWPlus Binder component.
        /// </summary>
        public const string COMPONENT_ID = "PrintTemplate";
        /// <summary>
        /// The log manager
        /// </summary>
        public static readonly CIwLogger LOGGER = CIwLogManager.GetLogger(MODULE_ID);

        #region Define of return code corresponding to error

        /// <summary>
        /// Returen code corresponding to exception
        /// </summary>
        public enum ErrorCode
        {
            // PrinttTemplate count is overflow.
            OverflowPrintTemplateError = 1,

            // PrinttTemplate version is unmatched.
            VersionError = 2,

            // unmatched dat format
            FormatError = 3,

            // PrinttTemplate name is already exist.
            AlreadyExistError = 4,

            // PrinttTemplate name is empty.
            TempateNameError = 5,
        }
        #endregion
    }
}
