/*
 * Gives callers one object holding four feature-specific data access objects (print stamp, print
 * template, tab, header/footer) and passes default print and binder settings requests on to the
 * shared static cache in CDtExtraCommonData. The constructor creates all four sub-objects up
 * front. The properties hand back those same instances for the owner's lifetime. Default settings
 * are held statically, so every instance, and every caller of the static PrepareSettings, reads
 * and fills one shared cache.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.Binder;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Common.PrintSettings;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Extra.Element;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Extra.Protected;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Utility;
namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Extra
{
	///
	/// Doc データアクセスオブジェクトクラス.
	/// 
	public class CDtExtraDataAccessObject : IDisposable
	{
		/// クラス名(ログ用)
		private const string LOG_CLASS_NAME = "CDtExtraDataAccessObject";

		/// Disposeが為済かどうか
		private bool m_disposed;

		/// 印刷スタンプ関連データアクセスオブジェクト
		private CDtExtraPrintStampDataAccessObject _stampDataAccessObject;

		/// プリントテンプレート関連データアクセスオブジェクト
		private CDtExtraPrintTemplateDataAccessObject _templateDataAccessObject;

		/// タブ関連データアクセスオブジェクト
		private CDtExtraTabDataAccessObject _tabDataAccessObject;

		/// ヘッダトフッタ関連データアクセスオブジェクト
		private CDtExtraHeaderFooterDataAccessObject _headerFooterDataAccessObject;

		/// 印刷スタンプ関連データアクセスオブジェクト
		public CDtExtraPrintStampDataAccessObject StampDataAccessObject
		{
			get
			{
				return _stampDataAccessObject;
			}
		}

		/// プリントテンプレート関連データアクセスオブジェクト
		public CDtExtraPrintTemplateDataAccessObject TemplateDataAccessObject
		{
			get
			{
				return _templateDataAccessObject;
			}
		}

		/// タブ関連データアクセスオブジェクト
		public CDtExtraTabDataAccessObject TabDataAccessObject
		{
			get
			{
				return _tabDataAccessObject;
			}
		}

		/// ヘッダトフッタ関連データアクセスオブジェクト
		public CDtExtraHeaderFooterDataAccessObject HeaderFooterDataAccessObject
		{
			get
			{
				return _headerFooterDataAccessObject;
			}
		}

		/// 
		/// コンストラクタ.
		/// 
		public CDtExtraDataAccessObject()
		{
			// The try/finally keeps the start and end log entries paired even when a sub-object
			// constructor throws. In that case the exception escapes and no instance is returned.
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtExtraDataAccessObject.CDtExtraDataAccessObject");

				m_disposed = false;

				// 印刷スタンプ関連データアクセスオブジェクトを生成する.
				_stampDataAccessObject = new CDtExtraPrintStampDataAccessObject();

				// プリントテンプレート関連データアクセスオブジェクトを生成する.
				_templateDataAccessObject = new CDtExtraPrintTemplateDataAccessObject();

				// タブ関連データアクセスオブジェクトを生成する.
				_tabDataAccessObject = new CDtExtraTabDataAccessObject();
				// ヘッダトフッタ関連データアクセスオブジェクトを生成する.
				_headerFooterDataAccessObject = new CDtExtraHeaderFooterDataAccessObject();
			}
			finally
			{
				 CDtDefines.LOGGER.LogFunctionEnd("CDtExtraDataAccessObject.CDtExtraDataAccessObject");
			}
		}

		/// 
		/// 
		/// アプリケーションの起動時に印刷設定を先に読み込むためのメソッド
		/// 
		internal static void PrepareSettings()
		{
			// Meant to run at startup so the default print settings are read before the first
			// GetDefaultPrintSettings call. The shared cache loads only while it is still empty,
			// so a later request does not read again.
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(
					"CDtExtraDataAccessObject.PrepareSettings");

				CDtExtraCommonData.PrepareSettings();

			}
			finally
			{
				 CDtDefines.LOGGER.LogFunctionEnd(
					 "CDtExtraDataAccessObject.PrepareSettings");
			}
		}

		/// 
		/// リソースの破棄
		/// 
		public void Dispose()
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtExtraDataAccessObject.Dispose");
				
				// Passing true lets Dispose(bool) release the stamp object. A second Dispose call
				// finds m_disposed set and does nothing.
				Dispose(true);
				GC.SuppressFinalize(this);
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtExtraDataAccessObject.Dispose");
			}
		}

        /// 
        /// SortedListに設定された印刷設定を印刷設定に変換する.
        /// 
        /// 変換対象
        /// 変換した印刷設定
        public IDtPrintSettings ConvertSortedListToPrintSettings(SortedList<int, object> i_printSettings)
        {
            IDtPrintSettings returnValue = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtExtraDataAccessObject.ConvertSortedListToPrintSettings", "Argument1 = {0}", i_printSettings);

                // CDtPrintSettingsUtility does all of the conversion. The end log records the
                // fixed text "CDtPrintSettings" rather than the returned object. If the conversion
                // throws, the exception passes through after the end log is written.
                returnValue = CDtPrintSettingsUtility.ConvertSortedListToPrintSettings(i_printSettings);

            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtExtraDataAccessObject.ConvertSortedListToPrintSettings", "Return = {0}", "CDtPrintSettings");
            }

            return returnValue;

        }

		#region GetDefaultPrintSettings
		/// 
		/// 印刷設定の初期値を取得する.
		/// 
		/// 
		/// 印刷設定の初期値
		public IDtPrintSettings GetDefaultPrintSettings()
		{
			IDtPrintSettings returnValue = null;
			
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtExtraDataAccessObject.GetDefaultPrintSettings");

				// Returns the shared cached instance from CDtExtraCommonData, not a copy. Any
				// change a caller makes to it is seen by every later caller in the process.
				returnValue = CDtExtraCommonData.GetDefaultPrintSettings();
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtExtraDataAccessObject.GetDefaultPrintSettings",
					"Return = {0}", "CDtPrintSettings");
			}

			return returnValue;
		}

		#endregion GetDefaultPrintSettings

		#region GetDefaultBinderSettings
		/// 
		/// ビンダーデフォルト設定値を取得する.
		/// 
		/// 
		/// ビンダーデフォルト設定値
		internal CDtDefaultSettings GetDefaultBinderSettings()
		{
			CDtDefaultSettings returnValue = null;
			
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetDefaultBinderSettings");

				// Every caller gets the same instance, which is created on the first request and
				// kept from then on.
				returnValue = CDtExtraCommonData.GetDefaultBinderSettings();
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetDefaultBinderSettings",
					"Return = {0}", returnValue);
			}

			return returnValue;
		}

		#endregion GetDefaultBinderSettings

		#region Dispose
		/// 
		/// 破棄処理の本体
		/// 
		/// 
		/// マネージリソースを破棄する場合はtrue、そうでない場合はfalse
		protected virtual void Dispose(bool i_disposing)
		{
			// The flag makes repeated calls harmless: once m_disposed is true, all work is
			// skipped.
			if (!m_disposed)
			{
				if (i_disposing)
				{
					// スタンプ関連データアクセスオブジェクトを破棄する.
					if(_stampDataAccessObject != null)
					{
						// Only the stamp object is released here. Afterwards StampDataAccessObject
						// returns null, while the template, tab and header/footer properties still
						// return their objects.
						_stampDataAccessObject.Dispose();
						_stampDataAccessObject = null;
					}
				}
				m_disposed = true;
			}
		}

		#endregion Dispose
	}
}
