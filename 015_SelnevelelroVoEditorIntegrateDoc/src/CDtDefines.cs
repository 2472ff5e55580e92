using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Editor.Integrate.DocumentModel
{
	/// <summary>File-scoped definition constant</summary>
	internal static class CDtDefines
	{
		/// <summary>Module id</summary>
		internal const string MODULE_ID = "IDM";

		/// <summary>Exit code error</summary>
		internal const int EXIT_CODE_ERROR = 1;

		private static CIwLogger s_logger = null;

		/// <summary>Gets the static logger.</summary>
		internal static CIwLogger Logger
		{
			get
			{
				// The logger is fetched on first access and then reused. Every caller gets the
				// logger for MODULE_ID.
				if (s_logger == null)
				{
					s_logger = CIwLogManager.GetLogger(MODULE_ID);
				}
				return s_logger;
			}
		}
	}
}
