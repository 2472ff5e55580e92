/*
 * Holds the log module and component ids, the error codes, and one shared logger that the log
 * manager creates under the module id; code such as the page layout key logs through it.
 */
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Binder.Conflict
{
	//===============================================================================
	/// <summary> Definitions </summary>
	//===============================================================================
	internal static class CDtDefines
	{
		#region Log Id
		/// <summary>module id</summary>
		public const string MODULE_ID = "BCF";
		/// <summary>component id</summary>
		public const string COMPONENT_ID = "BinderLib";
		#endregion Log Id

		//===============================================================================
		/// <summary> Error Code Define</summary>
		//===============================================================================
		public enum DtErrorCode
		{
			/// <summary>
			/// Starts at 1, so no error code takes the default value 0.
			/// </summary>
			UnknownError	 = 1,
			/// <summary>
			/// Implicit numbering from the member above gives this 2 and CancelError 3.
			/// </summary>
			InvalidAttributeError,
			CancelError,
			/// <summary>
			/// Set explicitly, so its value does not depend on the members above it.
			/// </summary>
			RestoreImpossibleError = 999
		}
		/// <summary> Log Property </summary>
		public static readonly CIwLogger LOGGER = CIwLogManager.GetLogger(CDtDefines.MODULE_ID);
    }
}
