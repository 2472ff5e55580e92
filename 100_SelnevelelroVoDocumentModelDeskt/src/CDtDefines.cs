/*
 * Gathers the error codes, the component and module identifiers and the shared logger that the
 * binder-library handler classes use for logging and exceptions.
 */
using System;

using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler
{
	internal static class CDtDefines
	{

		public enum DtErrorCode : int
        {
            FileLockedError = 1,
            InvalidProgramDataError = 2,
            LackDiskCapacityError = 3,
			PrintSettingsSetValueError = 4,
			CannotReadTemplateError = 5,
			PageSizeOverError = 6,
            /// <summary>
            /// Raised by the custom tab utility when a failed save is followed by a failed reload
            /// of the working file.
            /// </summary>
            RestoreImpossibleError = 999
        }

        public const String COMPONENT_ID = "DocumentModel";
        public const String MODULE_ID = "MBL";
        public static readonly CIwLogger LOGGER = CIwLogManager.GetLogger(MODULE_ID);
    }
}
