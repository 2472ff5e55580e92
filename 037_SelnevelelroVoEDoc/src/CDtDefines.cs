using System.Diagnostics.CodeAnalysis;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.EDoc
{
    /// <summary>
    /// This class provides constants definition.
    /// </summary>
    internal static class CDtDefines
    {
        /// <summary>
        /// モジュールID
        /// </summary>
        public static string MODULE_ID = "EDL";

        /// <summary>
        /// コンポーネントID
        /// </summary>
        public static string COMPONENT_ID = "EDocLib";

        /// <summary>Logging component.</summary>
        public static readonly CIwLogger LOGGER = CIwLogManager.GetLogger(MODULE_ID);

        /// <summary>
        /// Define error code.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1008:EnumsShouldHaveZeroValue")]
        public enum DtErrorCode
        {
            /// <summary>The initialization error.</summary>
            InitializeError = 1,

            /// <summary>The termination error.</summary>
            TerminateError = 2,

            /// <summary>The e doc tool kit error.</summary>
            EDocToolKitError = 3,

            /// <summary>The marshal error.</summary>
            MarshalError = 4,

            /// <summary>The module error.</summary>
            ModuleError = 5,

            /// <summary>The internal error.</summary>
            InternalError = 6
        }
    }
}
