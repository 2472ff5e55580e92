using System.IO;
using System.Windows;

using Selnevel.iW.Common.Library.Data;

using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Common.Scan.Twain
{
	/// <summary>
	/// ScanTwainコントローラーモジュールの定数クラス
	/// </summary>
	public static class CDtTwainControllerConstants
	{
		/// <summary>
		/// 物理モジュールID
		/// </summary>
		public const string MODULE_SHORT_ID_SCAN_TWAIN = "MST";
		/// <summary>
		/// 物理モジュールID
		/// </summary>
		public const string MODULE_ID_SCAN_TWAIN = "MST";
		/// <summary>
		/// スキャン設定ファイル保存場所
		/// </summary>
		public static readonly string SCAN_SETTING_XML_FOLDER_NAME = @"ScanSetting";
		/// <summary>
		/// スキャン一時保存場所
		/// </summary>
		public static readonly string SCAN_TEMPORARY_SAVE_FOLDER_NAME = @"Scan";
		/// <summary>
		/// スキャン一時保存場所フルパス
		/// </summary>
		public static readonly string SCAN_TEMP_FOLDER_PATH = TemporaryPath + Path.DirectorySeparatorChar + SCAN_TEMPORARY_SAVE_FOLDER_NAME + Path.DirectorySeparatorChar;

		/// <summary>
		/// ローカライズ処理で使用するアプリケーション名称取得
		/// </summary>
		public static string LocalizeCaptionAppName
		{
			get
			{
				// Each read adds the glossary file to the current WPF application's merged
				// dictionaries. It needs Application.Current to be set.
				CDtGlossaryHelper.AddGlossaryResource(Application.Current.Resources.MergedDictionaries, "gl_elrovo_common.xaml");

				// Returns null when the key is missing or is not a string.
				return Application.Current.TryFindResource("GL_COM_COMPANY_AND_APPNAME") as string;
			}
		}

		/// <summary>
		/// elroVo　ブラウザー用辞書のパス
		/// </summary>
		public static string LocaleFilePath
		{
			get
			{
				RegistryLocaleType type = getCurrentLocaleType();
				return CIwAppEnvironment.GetResourcePath("ms_elrovo_browser.xml", type);
			}
		}

		/// <summary>
		/// オリジナル言語時のiWDT　ブラウザー用辞書のパス
		/// </summary>
		public static string OriginalLocaleFilePath
		{
			get
			{
				return CIwAppEnvironment.GetResourcePath(@"ms_elrovo_browser.xml", RegistryLocaleType.OriginalLocaleString);
			}
		}

		/// <summary>
		/// 一時ファイル格納フォルダのパス
		/// </summary>
		public static string TemporaryPath { get { return CIwAppEnvironment.GetLocalTempPath("Common"); } }

		/// <summary>
		/// 現在選択中のLocaleTypeを取得
		/// </summary>
		/// <returns></returns>
		private static RegistryLocaleType getCurrentLocaleType()
		{
			// OriginalLocaleString is kept when neither language string is set or the one in use equals the
			// original locale.
			RegistryLocaleType type = RegistryLocaleType.OriginalLocaleString;

			CIwProductInfo productInfo = CIwAppEnvironment.GetProductInfo();

			//多重起動の場合
			if (!string.IsNullOrEmpty(productInfo.SelectedLanguageString))
			{
				//選択中言語
				if (!productInfo.SelectedLanguageString.Equals(productInfo.OriginalLocaleString))
				{
					type = RegistryLocaleType.SelectedLanguageString;
				}
			}
			else if (!string.IsNullOrEmpty(productInfo.LocaleString))
			{
				//ログイン画面で選択中言語
				if (!productInfo.LocaleString.Equals(productInfo.OriginalLocaleString))
				{
					type = RegistryLocaleType.LocaleString;
				}
			}

			return type;
		}
	}
}
