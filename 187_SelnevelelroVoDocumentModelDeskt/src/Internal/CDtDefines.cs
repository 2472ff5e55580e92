using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Import;


namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal
{
	/// <summary>
	/// const value definition of desktop document model.
	/// </summary>
	internal static class CDtDefines
	{
		/// <summary>
		/// Component ID
		/// </summary>
		public const string COMPONENT_ID = "DocumentModel";
		/// <summary>
		/// Module ID
		/// </summary>
		public const string MODULE_ID = "DDM";

		/// <summary>
		/// log object
		/// </summary>
		public static readonly CIwLogger LOGGER = CIwLogManager.GetLogger( MODULE_ID );

        /// <summary>
        /// Error code for Destop DocumentModel of document model.
        /// </summary>
        public enum DtErrorCode
		{
            /// <summary>
            /// exception throw when the output paper size may be over 
            /// </summary>
            PageSizeOverError = 1,
            /// <summary>
            /// If an operation is canceled by a user.
            /// </summary>
            OperationCanceled = 2,
            /// <summary>
            /// If does not select but print out printer.
            /// </summary>
            SelectedInvalidPrinterError = 3,
            /// <summary>
            /// If authentication to the pdf fails.
            /// </summary>
            NeedPasswordError = 4,

            //! Cannot restore because of a parameter error.
            RestoreImpossibleError = 999
		}
	}
}
