/*
 * Holds module-wide constants for this library: the module id, the template file pattern, the
 * shared logger and enums for error codes and export file types.
 */
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.CommonUI.PrintTemplateDialog
{
    internal static class DtExDefine
    {
        public const string MODULE_ID          = "PTD";
        /// <summary>
        /// This is a wildcard pattern, suited to file searches, rather than a bare extension.
        /// </summary>
        public const string TEMPL_EXTENSION    = "*.iwbt";

        /// <summary>
        /// Created once when the class is first used and shared by every class here, with all
        /// entries tagged with MODULE_ID.
        /// </summary>
        public static readonly CIwLogger LOGGER = CIwLogManager.GetLogger(MODULE_ID);

        public enum ErrorCode
        {
            /// <summary>
            /// Codes are consecutive from 10001 to 10012.
            /// </summary>
            UnKnownError                            = 10001,
            FileNotFound                            = 10002,
            InitializeFaild                         = 10003,
            Null                                    = 10004,
            ArgumentException                       = 10005,
            NameIsEmpty                             = 10006,
            ArgumentOutOfRangeException             = 10007,
            CloseFailed                             = 10008,
            NonTargetVersion                        = 10009,
            CannotRemoveFavoriteWarning             = 10010,
            DiskNoSpaceError                        = 10011,
            ExportFileCopyError                     = 10012,
        }

        public enum DtExportExt
        {
            /// <summary>
            /// None plus each file type alone, and a value for both types together.
            /// </summary>
            None,
            Iwbt,
            Iwdtsa,
            IwbtAndIwdtsa,
        }
    }
}
