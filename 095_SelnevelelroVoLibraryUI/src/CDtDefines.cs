/*
 * Holds the module's constants and a lazily created logger, which Logger fetches from the log
 * manager under MODULE_ID on first use and reuses afterward.
 */
using System.Windows;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Library.UI
{
	/// <summary>
	/// このプロジェクトで使用する定数や共通処理
	/// </summary>
	internal static class CDtDefines
	{
		/// <summary>
		/// ログ出力用のロガー
		/// </summary>
		public static CIwLogger Logger
		{
			get
			{
				if (s_logger == null)
				{
					s_logger = CIwLogManager.GetLogger(MODULE_ID);
				}
				return s_logger;
			}
		}
		private static CIwLogger s_logger = null;
		public const string MODULE_ID = "UIL";
		public const uint logLevel = 0xFFFF; // LogMgr.h内の各WDTパーツが使用しているLOGレベルを参照
	}
}
