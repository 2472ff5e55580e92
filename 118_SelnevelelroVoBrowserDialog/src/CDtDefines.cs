/*
 * Holds the logger named "MDC" that the dialog classes share. It is created on the first read of
 * Logger and reused after that.
 */
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Browser.Dialog
{
	/// <summary>
	/// 定義
	/// </summary>
	static class CDtDefines
	{
		#region [プロパティ]
		private static CIwLogger s_logger;
		public static CIwLogger Logger
		{
			get
			{
				if (s_logger == null) {
					s_logger = CIwLogManager.GetLogger("MDC");
				}
				return s_logger;
			}
		}

		#endregion
	}
}
