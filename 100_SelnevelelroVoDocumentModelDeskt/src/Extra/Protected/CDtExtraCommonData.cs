/*
 * Lazily creates and caches the process-wide default print settings and default binder settings,
 * with one lock guarding both fields. PrepareSettings and GetDefaultPrintSettings run the same
 * load-if-null step. Whichever runs first reads the defaults, and every later call returns that
 * same cached object.
 */
using Selnevel.elroVo.Binder;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Common.PrintSettings;
using Selnevel.elroVo.Common.PaperUtility;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Utility;
using Selnevel.elroVo.Binder.Import;



namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Extra.Protected
{
    /// 
	/// CDtExtraDataAccessObjectの共通操作を定義した静的クラス.
	/// 
	internal static class CDtExtraCommonData
	{
		/// クラス名(ログ用)
		private const string LOG_CLASS_NAME = "CDtExtraCommonData";

		/// デフォルトの印刷設定
		private static CDtPrintSettings s_defaultPrintSettings = null;

		/// デフォルトのビンダー設定
		private static CDtDefaultSettings s_defaultBinderSettings = null;

		/// ロック用オブジェクト
		private static object s_lockObject = new object();

		/// 
		/// アプリケーションの起動時に印刷設定を先に読み込むためのメソッド
		/// 
		internal static void PrepareSettings()
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".PrepareSettings");

				lock (s_lockObject)
				{
					// If the read throws or returns null, the field stays null and the next call
					// tries again.
					if (s_defaultPrintSettings == null)
					{
						// デフォルト印刷設定を取得する.
						s_defaultPrintSettings = CDtPrintSettingsUtility.ReadDefaultPrintSettings();
					}
				}

			}
			finally
			{
				 CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".PrepareSettings");
			}
		}

		/// 
		/// 印刷設定の初期値を取得する.
		/// 
		/// 
		/// 印刷設定の初期値
		internal static CDtPrintSettings GetDefaultPrintSettings()
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(
					LOG_CLASS_NAME + ".GetDefaultPrintSettings");

				lock (s_lockObject)
				{
					if (s_defaultPrintSettings == null)
					{
						// デフォルト印刷設定を取得する.
						s_defaultPrintSettings = CDtPrintSettingsUtility.ReadDefaultPrintSettings();
					}
				}
			}
			finally
			{
				 CDtDefines.LOGGER.LogFunctionEnd(
					 LOG_CLASS_NAME + ".GetDefaultPrintSettings",
					 "Return = {0}", "CDtPrintSettings");
			}

			// Read outside the lock. The field is only ever set from null to a value and never
			// cleared, so a caller past the lock sees the loaded instance unless the load failed.
			return s_defaultPrintSettings;
		}

		/// 
		/// ビンダーデフォルト設定値を取得する.
		/// 
		/// 
		/// ビンダーデフォルト設定値
		internal static CDtDefaultSettings GetDefaultBinderSettings()
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(
					LOG_CLASS_NAME + ".GetDefaultBinderSettings");

				lock (s_lockObject)
				{
					// The binder defaults come from the parameterless constructor, not from a
					// file, and are built once on the first request.
					if (s_defaultBinderSettings == null)
					{
						// デフォルトビンダー設定を生成する.
						s_defaultBinderSettings = new CDtDefaultSettings();
					}
				}
			}
			finally
			{
				 CDtDefines.LOGGER.LogFunctionEnd(
					 LOG_CLASS_NAME + ".GetDefaultBinderSettings",
					 "Return = {0}", "CDtDefaultSettings");
			}

			return s_defaultBinderSettings;
		}
	}
}
