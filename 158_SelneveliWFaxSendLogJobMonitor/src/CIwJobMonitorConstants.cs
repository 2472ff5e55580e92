using System.Security;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.iW.FaxSendLog.JobMonitor
{
	/// <summary>
	/// Job Monitor 共通定義
	/// </summary>
	internal static class CIwJobMonitorConstants
	{
		/// <summary>
		/// 多重起動禁止用のミューテックス名
		/// </summary>
		public const string MUTEX_NAME = "Mutex@Selnevel.iW.FaxSendLog.JobMonitor.exe";
		
		/// <summary>
		/// ロガー
		/// </summary>
		public static CIwLogger Logger
		{
			get
			{
				// Every log call in the job monitor goes through this one logger, created once for
				// the fixed category.
				return CIwJobMonitorConstants.s_logger;
			}
		}

		/// <summary>
		/// ロガー
		/// </summary>
		private static CIwLogger s_logger = CIwLogManager.GetLogger("FSL.JMT");
	}
}
