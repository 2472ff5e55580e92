/*
 * Exposes process-wide system settings as static properties. The settings-backed properties share
 * one CDtSystemConfiguration, opened once in the static constructor; other properties proxy the
 * launcher auto-start flag, the Office toolbar status and the current locale. The settings-backed
 * getters go through getCommonSystemSettingsValue, which reloads user data and falls back to
 * default data. Setters write into the shared configuration, and Save writes it out only while
 * IsWriteSystemConfigFile is true. Three groups of Export, Import, Backup and Rollback methods
 * move SystemConfiguration.xml, LaunchSetting.xml and a generated TempSystemConfiguration.xml
 * between folders. The temp file carries the toolbar and locale values that the copied files do
 * not hold.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Xml;

using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Language;
using Selnevel.elroVo.Configuration.SystemSettingsCommon;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.OfficeToolbar;
using Selnevel.elroVo.TaskTray.Utility;

using CommonData = Selnevel.elroVo.Common.SystemSettings.Common.CDtDefines;
using System.Reflection;

#endregion

namespace Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.Common
{
	/// <summary>
	/// 基本情報の共通設定データ情報
	/// </summary>
	public static class CDtBasicSystemSettingManager
	{
		#region メンバ変数

        /// <summary>
        /// キャッシュされているシステムの共通設定
        /// </summary>
        private static CDtSystemConfiguration s_systemCommonSettings = new CDtSystemConfiguration();

		/// <summary>
		/// Office Toolbar設定ラッパークラス
		/// </summary>
		private static CDtOfficeToolbarStatusWrapper s_officeToolbarWrapper = null;

		/// <summary>
		/// Office Toolbarの設定値
		/// </summary>
		private static IList<bool> s_officeToolbarStatus = null;

		/// <summary>
		/// Officeがインストールされているか
		/// </summary>
		private static bool s_isOfficeInstalled = false;

		/// <summary>
		/// Office Toolbarが有効かどうか
		/// </summary>
		private static bool s_isOfficeToolbarEnabled = false;

        /// <summary>
        /// iW.common.Library.Localeから取得した言語情報
        /// </summary>
        private static ObservableCollection<CIwLocaleData> s_languageSortedList = null;

        /// <summary>
        /// ユーザ言語情報
        /// </summary>
        private static CIwLocaleData s_currentUserLocale = null;

        /// <summary>
        /// 言語設定の保存後、メッセージの表示が必要な設定に切り替わったときに
        /// メッセージを表示するために、設定完了時点の情報を一時的に保持します
        /// </summary>
        private static CIwLocaleData s_tempSetUserLocale = null;

        /// <summary>
        /// 言語設定に変更がかかったときメッセージを表示するか判定するフラグ
        /// </summary>
        private static bool s_isShowCurrenUserLocaleMessage = true;

        /// <summary>
        /// システムコンフィグファイル(SystemConfiguration.xml)を書き込むかどうか
        /// </summary>
        private static bool s_isWriteSystemConfigFile = true;

        /// <summary>
        /// 拡張なし拡張子が無しでも対象と扱うかどうか
        /// </summary>
        private static bool s_isIgnoreReaderExtension = false;

		#endregion

		#region Static定数

        /// <summary>
        /// 出力データ識別番号
        /// </summary>
        private const string CLASS_IDENTIFIER_NUMBER = "31";

        /// <summary>
        /// 拡張子無し拡張子設定ファイルのパス情報
        /// </summary>
        private static readonly string XML_REXT_CONFIGURATION_FILEPATH =
            CIwAppEnvironment.GetLocalAppDataPath("Common")
                + Path.DirectorySeparatorChar + "RExtConfiguration.xml";

        /// <summary>
        /// 設定ファイルデータのドキュメント
        /// </summary>
        private const string ELEMENT_DOCUMENT = "configuration";

        /// <summary>
        /// 拡張なし拡張子が無し
        /// </summary>
        private const string XML_NODE_IGNORE_READER_EXTENSION = "IgnoreReaderExtension";

        /// <summary>
        /// 属性（値）
        /// </summary>
        private const string XML_ATTRIBUTE_VALUE = "value";

        /// <summary>
        /// ブラウザウィンドウ色
        /// </summary>
        private const string WINDOW_COLOR_BLUE = "Blue";

        /// <summary>
        /// エディタウィンドウ色
        /// </summary>
        private const string WINDOW_COLOR_GREEN = "Green";

        /// <summary>
        /// ウィンドウ色
        /// </summary>
        private const string WINDOW_COLOR_BLACK = "Black";

        /// <summary>
        /// ウィンドウ色
        /// </summary>
        private const string WINDOW_COLOR_PINK = "Pink";

        /// <summary>
        /// ウィンドウ色
        /// </summary>
        private const string WINDOW_COLOR_RED = "Red";

        /// <summary>
        /// BitmapScalingMode
        /// </summary>
        private const string BITMAP_SCALINGMODE_HIGHQUALITY = "HighQuality";

		#endregion

		#region プロパティ

        /// <summary>
        /// iWIDT Desktopのスタンバイフラグの取得/設定を行います
        /// </summary>
        public static bool IsImageWareDesktopStandbyChecked
        {
			// Delegates to the launcher settings wrapper, so the value comes from the launcher's
			// auto-launch flag rather than SystemConfiguration.xml; the initial true is always
			// replaced by the call's result.
			get
			{
				bool isStandby = true;
				isStandby = CDtLauncherSettingHandlerWrapper.GetAutoLaunch();
				return isStandby;
			}
			set
			{
				// Writes straight through to the launcher settings; ImportBasicSettings calls this
				// only when the imported flag differs from the current one.
				CDtLauncherSettingHandlerWrapper.SetAutoLaunch(value);
			}
		}

		/// <summary>
		/// OfficeのAddInToolbarが有効か取得します
		/// </summary>
		public static bool IsAddInToolbarEnabled
		{
			get
			{
				// The constructor leaves the status list empty (Count 0), so the first read of
				// either toolbar property loads it. After that the cached flags are returned until
				// GetOfficeToolbarStatus reloads them.
				if (s_officeToolbarStatus == null || s_officeToolbarStatus.Count < 2)
				{
					getOfficeToolbarStatus();
				}
				// Returns the first status element, the installed flag, which
				// importTempSystemConfiguration uses to decide whether the imported checkbox value
				// may be applied.
				return s_isOfficeInstalled;
			}
		}

		/// <summary>
		/// OfficeのAddInToolbarが有効か取得、または設定します
		/// </summary>
		public static bool IsAddInToolbarChecked
		{
			get
			{
				// If the wrapper reports fewer than two entries, the flag keeps its previous value
				// and every later read retries the load.
				if (s_officeToolbarStatus == null || s_officeToolbarStatus.Count < 2)
				{
					getOfficeToolbarStatus();
				}
				return s_isOfficeToolbarEnabled;
			}
			set
			{
				// The cached flag is updated before SetStatus runs, so later getter reads return
				// the new value without asking the wrapper again.
				s_isOfficeToolbarEnabled = value;
				// The wrapper is created lazily here as well, because the setter may run before
				// any getter has called getOfficeToolbarStatus.
				if (s_officeToolbarWrapper == null)
				{
					CDtOfficeToolbarStatus officeToolbarStatus = new CDtOfficeToolbarStatus();
					s_officeToolbarWrapper = new CDtOfficeToolbarStatusWrapper(officeToolbarStatus);
				}
				s_officeToolbarWrapper.SetStatus(s_isOfficeToolbarEnabled);
			}
		}

        /// <summary>
        /// ファイルを展開してインポートするかどうかの
        /// 取得/設定を行います
        /// </summary>
        public static bool IsExtractAttachmentsChecked
        {
			get
			{
				// The initial false is the fallback given to getCommonSystemSettingsValue; it is
				// returned when neither user nor default data yields the key.
				bool isExtractAttachments = false;
				getCommonSystemSettingsValue("ExtractAttachments", ref isExtractAttachments);
				return isExtractAttachments;
			}
			set
			{
				// The setters write directly to the shared configuration rather than through
				// setCommonSystemSettingsValue, so a CDtSystemConfigurationException from SetValue
				// reaches the caller without being logged here.
				s_systemCommonSettings.SetValue("ExtractAttachments", value);
			}
		}

        /// <summary>
        /// 添付のAttachmentを就業ごとに1Chapである
        /// かどうかの取得/設定を行います
        /// </summary>
        public static bool IsAttachmentNewChapterChecked
        {
			get
			{
				bool isAttachmentNewChapter = false;
				getCommonSystemSettingsValue("AttachmentNewChapter", ref isAttachmentNewChapter);
				return isAttachmentNewChapter;
			}
			set
			{
				s_systemCommonSettings.SetValue("AttachmentNewChapter", value);
			}
		}

        /// <summary>
        /// 拡張ありかどうかの取得/設定を行います
        /// </summary>
        public static bool IsExtensionChecked
        {
			get
			{
				// Unlike the other flags, the fallback here is true, matching the default that
				// ImportDisplaySettings uses for the same key.
				bool isExtension = true;
				getCommonSystemSettingsValue("isExtension", ref isExtension);
				return isExtension;
			}
			set
			{
				s_systemCommonSettings.SetValue("isExtension", value);
			}
		}

        /// <summary>
        /// iW.common.Library.Localeから取得した言語情報を、
        /// 言語コードで昇順ソートしたものを返します
        /// </summary>
        public static ObservableCollection<CIwLocaleData> LanguageComboBoxItems
        {
            get
            {
				// The collection is built once and cached. Because the field is non-null
				// afterwards, it is not rebuilt even if the supported list changes later.
				if(s_languageSortedList == null)
				{
					s_languageSortedList = new ObservableCollection<CIwLocaleData>();
					IList<CIwLocaleData> localeDataList = CIwLanguage.GetSupportedLocaleList();
					// With a null list or a single locale, the cached collection stays empty. For
					// example, one supported locale gives Count 0, and
					// createTempSystemConfiguration then writes no locale element.
					if (localeDataList != null && 1 < localeDataList.Count)
					{
						// Copies into an array so Array.Sort with CDtLanguageSorter can order the
						// entries without touching the library's list, then wraps the sorted array
						// in a new collection.
						CIwLocaleData[] localeDataArray = new CIwLocaleData[localeDataList.Count];
						localeDataList.CopyTo(localeDataArray, 0);
						Array.Sort(localeDataArray, new CDtLanguageSorter());
						ObservableCollection<CIwLocaleData> sortedList = new ObservableCollection<CIwLocaleData>(localeDataArray);
						s_languageSortedList = sortedList;
					}
				}
			    return s_languageSortedList;
            }
        }

        /// <summary>
        /// システムのロケール情報を取得あるいは設定します
        /// </summary>
        public static CIwLocaleData CurrentUserLocale
        {
            get
            {
                // The cached locale is refreshed from CIwLanguage on every read while at least one
                // locale is supported; with none, the last cached value is returned, which starts
                // as null.
                IList<CIwLocaleData> localeDataList =
                    CIwLanguage.GetSupportedLocaleList();
                if (localeDataList != null && 0 < localeDataList.Count)
                {
                    s_currentUserLocale = CIwLanguage.GetCurrentLocale();
                }
                return s_currentUserLocale;
            }
            set
            {
                if (value != null)
                {
                    // Compares against the value cached by the last getter read, field by field on
                    // code, id and string. Any difference, or no cached value yet, counts as a
                    // change.
                    if (s_currentUserLocale == null
                     || ! s_currentUserLocale.LocaleCode.Equals(value.LocaleCode)
                     || ! s_currentUserLocale.LocaleId.Equals(value.LocaleId)
                     || ! s_currentUserLocale.LocaleString.Equals(value.LocaleString))
                    {
                        CIwLanguage.SetLocale(value);
                        // Keeps the locale chosen in this session so createTempSystemConfiguration
                        // writes it instead of reading the current locale again.
                        s_tempSetUserLocale = value;
                        // Only importTempSystemConfiguration clears this flag, and only during
                        // rollback, so restoring a backed-up locale does not show the message.
                        if (s_isShowCurrenUserLocaleMessage)
                        {
                            // 設定ファイルメッセージ
                            CDtShowMessageBox.ShowMessageBox("MG_SSD_0009",
                                "SSG31011");
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Image表示品質の設定
        /// </summary>
        public static BitmapScalingMode PreviewImageScalingMode
        {
			get
			{
				// Starts from HighQuality. A missing key leaves the string as "HighQuality", and a
				// stored null is mapped back to it before parsing.
				BitmapScalingMode bmpMode = BitmapScalingMode.HighQuality;
				string bmpScaling = BITMAP_SCALINGMODE_HIGHQUALITY;
				getCommonSystemSettingsValue("PreviewImageScalingMode", ref bmpScaling);
				if (bmpScaling == null)
				{
					bmpScaling = BITMAP_SCALINGMODE_HIGHQUALITY;
				}
				// Parsing ignores case, so "highquality" and "HighQuality" both give
				// BitmapScalingMode.HighQuality. A name that is not an enum member makes
				// Enum.Parse throw out of this getter.
				bmpMode = (BitmapScalingMode)Enum.Parse(typeof(BitmapScalingMode), bmpScaling, true);
				return bmpMode;
			}
			set
			{
				// Stores the enum name, for example "HighQuality", which the getter parses back.
				string bmpMode = value.ToString();
				s_systemCommonSettings.SetValue("PreviewImageScalingMode", bmpMode);
			}
		}

        /// <summary>
        /// システムコンフィグファイル(SystemConfiguration.xml)を書き込むかどうか
        /// 基本設定画面からの起動かどうかを取得あるいはセットします
        /// true : 書き込む(基本設定画面から開いた)
        /// false: 書き込まない(基本設定画面から開いたのではない)
        /// </summary>
        public static bool IsWriteSystemConfigFile
        {
            get
            {
                // Only Save checks this flag; setters still change the in-memory configuration
                // while it is false.
                return s_isWriteSystemConfigFile;
            }
            set
            {
                s_isWriteSystemConfigFile = value;
            }
        }

        /// <summary>
        /// 拡張なし拡張子が無しでも対象と扱うかどうかを取得あるいはセットします
        /// true : 拡張なし拡張子が無しでも対象と扱う
        /// false: 拡張なし拡張子が無しでは対象外
        /// </summary>
        public static bool IsIgnoreReaderExtension
        {
            get
            {
                // Read-only. It is set once by readRExtConfigurationFile during type
                // initialization and stays false when the file is absent or malformed.
                return s_isIgnoreReaderExtension;
            }
        }

        /// <summary>
        /// ブラウザウインドウ色の取得/設定を行います
        /// </summary>
        public static string SelectedBrowserWindowColor
        {
            get
			{
				// Returns the raw stored string, defaulting to "Blue"; GetBrowserWindowColor maps
				// the same key to a theme value.
				string selectedBrowserWindowColor = WINDOW_COLOR_BLUE;
				getCommonSystemSettingsValue("BrowserWindowColor", ref selectedBrowserWindowColor);
				return selectedBrowserWindowColor;
			}
			set
			{
				// Any string is stored as given. Values other than the five color names are still
				// saved, but GetBrowserWindowColor maps them to blue.
				s_systemCommonSettings.SetValue("BrowserWindowColor", value);
			}

		}

		/// <summary>
		/// ブラウザウィンドウの色情報を返します。
		/// </summary>
		public static DtThemeColor GetBrowserWindowColor 
		{
			get
			{
				string selectedBrowserWindowColor = WINDOW_COLOR_BLUE;
				DtThemeColor windowColor = DtThemeColor.BLUE;
				getCommonSystemSettingsValue("BrowserWindowColor", ref selectedBrowserWindowColor);
				// Matching is exact and case-sensitive. "Pink" gives PINK, while "pink" or an
				// unknown name falls through to the default BLUE.
				switch (selectedBrowserWindowColor)
				{
					case WINDOW_COLOR_BLUE:
						windowColor = DtThemeColor.BLUE;
						break;
					case WINDOW_COLOR_GREEN:
						windowColor = DtThemeColor.GREEN;
						break;
					case WINDOW_COLOR_BLACK:
						windowColor = DtThemeColor.BLACK;
						break;
					case WINDOW_COLOR_PINK:
						windowColor = DtThemeColor.PINK;
						break;
					case WINDOW_COLOR_RED:
						windowColor = DtThemeColor.RED;
						break;
					default:
						windowColor = DtThemeColor.BLUE;
						break;
				}
				return windowColor;
			}
		}


        /// <summary>
        /// エディタウインドウ色の取得/設定を行います
        /// </summary>
        public static string SelectedEditorWindowColor
        {
			get
			{
				// The editor color defaults to "Green" rather than the browser's "Blue";
				// ImportBasicSettings uses the same two defaults.
				string selectedEditorWindowColor = WINDOW_COLOR_GREEN;
				getCommonSystemSettingsValue("EditorWindowColor", ref selectedEditorWindowColor);
				return selectedEditorWindowColor;
			}
			set
			{
				s_systemCommonSettings.SetValue("EditorWindowColor", value);
			}
		}

		/// <summary>
		/// エディタウィンドウの色情報を返します。
		/// </summary>
		public static DtThemeColor GetEditorWindowColor
		{
			get
			{
				string selectedEditorWindowColor = WINDOW_COLOR_GREEN;
				DtThemeColor windowColor = DtThemeColor.GREEN;
				getCommonSystemSettingsValue("EditorWindowColor", ref selectedEditorWindowColor);
				// Same mapping as the browser color, but the fallback is GREEN, so "pink" yields
				// GREEN here.
				switch (selectedEditorWindowColor)
				{
					case WINDOW_COLOR_BLUE:
						windowColor = DtThemeColor.BLUE;
						break;
					case WINDOW_COLOR_GREEN:
						windowColor = DtThemeColor.GREEN;
						break;
					case WINDOW_COLOR_BLACK:
						windowColor = DtThemeColor.BLACK;
						break;
					case WINDOW_COLOR_PINK:
						windowColor = DtThemeColor.PINK;
						break;
					case WINDOW_COLOR_RED:
						windowColor = DtThemeColor.RED;
						break;
					default:
						windowColor = DtThemeColor.GREEN;
						break;
				}
				return windowColor;
			}
		}


		#endregion

		#region コンストラクタ

		/// <summary>
		/// CDtBasicSystemSettingManagerクラスのコンストラクタです
		/// </summary>
		static CDtBasicSystemSettingManager()
		{
			// The static constructor runs once, before any member is used, so every
			// settings-backed property works against this single opened configuration.
			s_isWriteSystemConfigFile = true;
			//非同期には対応しない
			s_systemCommonSettings.Open(false);
			// An empty list rather than null still fails the Count < 2 check, so the Office status
			// is fetched on first use instead of at type initialization.
			s_officeToolbarStatus = new List<bool>();
            // The RExt file is read only here, so a later change to it is not seen by
            // IsIgnoreReaderExtension.
            readRExtConfigurationFile();
		}
		#endregion

		#region メソッド
        /// <summary>
        /// ユーザ独自の定義を保存します。
        /// </summary>
        public static void Save()
        {
			// When false, the call returns before logging or saving, so values set through the
			// setters are not written.
			if (!s_isWriteSystemConfigFile)
			{
				//設定を行わない
				return;
			}
			try
			{
				// The start and end log entries bracket the save, so the end entry is written even
				// if Save throws; the exception itself is not caught here.
				CommonData.Logger.LogFunctionStart(
				   MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);

				//同期で保存する(v3では非同期がなかったので影響なしの判断)
				s_systemCommonSettings.Save(CDtSystemConfiguration.DtSaveType.ForceSave);
			}
			finally
			{
				CommonData.Logger.LogFunctionEnd(
				   MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);
			}

		}

		/// <summary>
		/// 指定したXMLコンフィグデータを読み込ませます。
		/// すでに開かれているコンフィグデータを変更する際は、新しく開く前にSaveしてください
		/// </summary>
		/// <param name="i_isDefaultLoad">true:デフォルトデータを読み込む、false:ユーザ定義データを読み込む</param>
		public static void Refresh(bool i_isDefaultLoad)
		{
			try
			{
				CommonData.Logger.LogFunctionStart( 
				   MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null );

				// Reloads the shared configuration from user data or, when the argument is true,
				// from default data; getCommonSystemSettingsValue calls this before every read.
				s_systemCommonSettings.Refresh( i_isDefaultLoad );

			}
			finally
			{
				CommonData.Logger.LogFunctionEnd( 
				   MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null );
			}
		}
		/// <summary>
		/// Office Toolbar状態を現在の設定値を取得します。
		/// </summary>
		public static void GetOfficeToolbarStatus()
		{
			// Forces a reload from the wrapper even when the cached status already has two
			// entries.
			getOfficeToolbarStatus();
		}
		/// <summary>
		/// エクスポートを実施します
		/// （展開する行わない以外すべてエクスポートされるはずではあるが、
		/// もし足らない場合はここでエクスポートする項目を追加していきます）
		/// </summary>
		/// <param name="i_exportFolder">エクスポート場所</param>
		/// <param name="i_ownerWindow">エラー時のメッセージ表示に必要なオーナーウィンドウ</param>
		/// <returns>true : 成功</returns>
		public static bool ExportImportSettings( string i_exportFolder, Window i_ownerWindow )
		{
			bool isOK = false;

			try
			{
				// Only SystemConfiguration.xml is exported. copySystemConfiguration skips the copy
				// when the target folder already holds that file, so repeated exports to one
				// folder keep the first copy.
				copySystemConfiguration(i_exportFolder);

				isOK = true;
			}
			catch( OutOfMemoryException outOfMemEx )
			{
				CommonData.Logger.LogErrorException( outOfMemEx );
				CDtMessageData msgData =
					CDtMessageBoxHelper.GetMessageData(
					"MG_SSD_0012", "SSG31001");
				CDtMessageBoxHelper.ShowMessageBox(i_ownerWindow, msgData);
			}
			catch( IOException ioEx )
			{
				// A missing source file raises FileNotFoundException, which derives from
				// IOException, so it is handled here and the method returns false instead of
				// throwing.
				CommonData.Logger.LogErrorException( ioEx );
				// Disk-full errors get a separate message from other IO failures. Each export
				// group uses its own message codes, here SSG31001 to SSG31003, so the source of an
				// error can be told apart.
				if( CDtGeneralDef.IsDiskFullError(ioEx) )
				{
					CDtMessageData msgData =
						CDtMessageBoxHelper.GetMessageData(
						"MG_SSD_0012", "SSG31002");
					CDtMessageBoxHelper.ShowMessageBox(i_ownerWindow, msgData);
				}
				else
				{
					CDtMessageData msgData =
						CDtMessageBoxHelper.GetMessageData(
						"MG_SSD_0008", "SSG31003");
					CDtMessageBoxHelper.ShowMessageBox(i_ownerWindow, msgData);
				}
			}

			return isOK;

		}

		/// <summary>
		/// インポートを実施します
		/// （展開する行わない以外すべてインポートされるはずではあるが、
		/// もし足らない場合はここでインポートする項目を追加していきます）
		/// </summary>
		/// <param name="i_importFolder">インポート場所</param>
		/// <param name="i_ownerWindow">エラー時のメッセージ表示に必要なオーナーウィンドウ</param>
		/// <returns>true : 成功</returns>
		public static bool ImportImportSettings( string i_importFolder, Window i_ownerWindow )
		{
			bool isOK = false;

			string importSysconfigPath =
				Path.Combine(i_importFolder, "SystemConfiguration.xml");

			// A missing file throws FileNotFoundException to the caller instead of showing a
			// message, unlike the export methods.
			if( File.Exists(importSysconfigPath) )
			{
				// A separate configuration object reads the imported file, so the shared
				// configuration changes only through the two setters below; the file's other keys
				// are not applied.
				CDtSystemConfiguration exportConfig =
					new CDtSystemConfiguration();

				exportConfig.Open(importSysconfigPath);
				bool isExtractAttachments = false;
				exportConfig.GetValueOrDefault("ExtractAttachments", ref isExtractAttachments);
				IsExtractAttachmentsChecked = isExtractAttachments;
				bool isAttachmentNewChapter = false;
				exportConfig.GetValueOrDefault("AttachmentNewChapter", ref isAttachmentNewChapter);
				IsAttachmentNewChapterChecked = isAttachmentNewChapter;
			}
			else
			{
				throw new FileNotFoundException(
					"Import SystemConfiguration.xml not found.");
			}

			isOK = true;
			return isOK;

		}

		/// <summary>
		/// インポートのバックアップを実施します
		/// </summary>
		/// <param name="i_backupFolder">インポートバックアップ場所</param>
		/// <param name="i_ownerWindow">エラー時のメッセージ表示に必要なオーナーウィンドウ</param>
		/// <returns>true : 成功</returns>
		public static bool BackupImportSettings( string i_backupFolder, Window i_ownerWindow )
		{
			bool isOK = false;

			// A missing live file is not an error here, because backupSystemConfiguration swallows
			// FileNotFoundException; other IO failures propagate to the caller.
			backupSystemConfiguration(i_backupFolder);
			isOK = true;

			return isOK;

		}

		/// <summary>
		/// インポートのロールバックを実施します
		/// </summary>
		/// <param name="i_backupFolder">インポートバックアップ場所</param>
		/// <param name="i_ownerWindow">エラー時のメッセージ表示に必要なオーナーウィンドウ</param>
		/// <returns>true : 成功</returns>
		public static bool RollbackImportSettings( string i_backupFolder, Window i_ownerWindow )
		{
			bool isOK = false;

			// Replaces the live SystemConfiguration.xml with the backup copy through rollbackCore.
			rollbackSystemConfiguration(i_backupFolder);

			isOK = true;

			return isOK;

		}


		/// <summary>
		/// 表示エクスポートを実施します
		/// </summary>
		/// <param name="i_exportFolder">エクスポート場所</param>
		/// <param name="i_ownerWindow">エラー時のメッセージ表示に必要なオーナーウィンドウ</param>
		/// <returns>true : 成功</returns>
		public static bool ExportDisplaySettings( string i_exportFolder, Window i_ownerWindow )
		{
			bool isOK = false;

			try
			{
				copySystemConfiguration(i_exportFolder);

				isOK = true;
			}
			catch( OutOfMemoryException outOfMemEx )
			{
				CommonData.Logger.LogErrorException( outOfMemEx );
				CDtMessageData msgData =
					CDtMessageBoxHelper.GetMessageData(
					"MG_SSD_0012", "SSG31004");
				CDtMessageBoxHelper.ShowMessageBox(i_ownerWindow, msgData);
			}
			catch( IOException ioEx )
			{
				CommonData.Logger.LogErrorException( ioEx );
				if( CDtGeneralDef.IsDiskFullError(ioEx) )
				{
					CDtMessageData msgData =
						CDtMessageBoxHelper.GetMessageData(
						"MG_SSD_0012", "SSG31005");
					CDtMessageBoxHelper.ShowMessageBox(i_ownerWindow, msgData);
				}
				else
				{
					CDtMessageData msgData =
						CDtMessageBoxHelper.GetMessageData(
						"MG_SSD_0008", "SSG31006");
					CDtMessageBoxHelper.ShowMessageBox(i_ownerWindow, msgData);
				}
			}

			return isOK;

		}

		/// <summary>
		/// 表示インポートを実施します
		/// </summary>
		/// <param name="i_importFolder">インポート場所</param>
		/// <param name="i_ownerWindow">エラー時のメッセージ表示に必要なオーナーウィンドウ</param>
		/// <returns>true : 成功</returns>
		public static bool ImportDisplaySettings( string i_importFolder, Window i_ownerWindow )
		{
			bool isOK = false;

			string importSysconfigPath =
				Path.Combine(i_importFolder, "SystemConfiguration.xml");

			if( File.Exists(importSysconfigPath) )
			{
				CDtSystemConfiguration exportedSystemConfig = new CDtSystemConfiguration();
				exportedSystemConfig.Open(importSysconfigPath);

				bool isExtension = true;
				// isExtension falls back to true when the key is absent, mirroring the
				// IsExtensionChecked getter.
				exportedSystemConfig.GetValueOrDefault("isExtension", ref isExtension);

				IsExtensionChecked = isExtension;

				string bmpScaling = BITMAP_SCALINGMODE_HIGHQUALITY;
				exportedSystemConfig.GetValueOrDefault("PreviewImageScalingMode", ref bmpScaling);
				// This parse is case-sensitive, unlike the PreviewImageScalingMode getter; the
				// setter then stores the enum name.
				PreviewImageScalingMode = (BitmapScalingMode)Enum.Parse(typeof(BitmapScalingMode), bmpScaling);
			}
			else
			{
				throw new FileNotFoundException(
					"Import SystemConfiguration.xml not found.");
			}

			isOK = true;
			return isOK;

		}

		/// <summary>
		/// インポートのバックアップを実施します
		/// </summary>
		/// <param name="i_backupFolder">インポートバックアップ場所</param>
		/// <param name="i_ownerWindow">エラー時のメッセージ表示に必要なオーナーウィンドウ</param>
		/// <returns>true : 成功</returns>
		public static bool BackupDisplaySettings( string i_backupFolder, Window i_ownerWindow )
		{
			bool isOK = false;

			backupSystemConfiguration(i_backupFolder);
			isOK = true;

			return isOK;

		}

		/// <summary>
		/// インポートのロールバックを実施します
		/// </summary>
		/// <param name="i_backupFolder">インポートバックアップ場所</param>
		/// <param name="i_ownerWindow">エラー時のメッセージ表示に必要なオーナーウィンドウ</param>
		/// <returns>true : 成功</returns>
		public static bool RollbackDisplaySettings( string i_backupFolder, Window i_ownerWindow )
		{
			bool isOK = false;

			rollbackSystemConfiguration(i_backupFolder);

			isOK = true;

			return isOK;

		}


		/// <summary>
		/// その他エクスポートを実施します
		/// </summary>
		/// <param name="i_exportFolder">エクスポート場所</param>
		/// <param name="i_ownerWindow">エラー時のメッセージ表示に必要なオーナーウィンドウ</param>
		/// <returns>true : 成功</returns>
		public static bool ExportBasicSettings( string i_exportFolder, Window i_ownerWindow )
		{
			bool isOK = false;

			try
			{
				// Writes three files in order. If copyLaunchSetting fails, SystemConfiguration.xml
				// has already been copied and no temp file is created.
				copySystemConfiguration(i_exportFolder);
				copyLaunchSetting(i_exportFolder);
				createTempSystemConfiguration(i_exportFolder);
				isOK = true;
			}
			catch( OutOfMemoryException outOfMemEx )
			{
				CommonData.Logger.LogErrorException( outOfMemEx );
				CDtMessageData msgData =
					CDtMessageBoxHelper.GetMessageData(
					"MG_SSD_0012", "SSG31007");
				CDtMessageBoxHelper.ShowMessageBox(i_ownerWindow, msgData);
			}
			catch( IOException ioEx )
			{
				CommonData.Logger.LogErrorException( ioEx );
				if( CDtGeneralDef.IsDiskFullError(ioEx) )
				{
					CDtMessageData msgData =
						CDtMessageBoxHelper.GetMessageData(
						"MG_SSD_0012", "SSG31008");
					CDtMessageBoxHelper.ShowMessageBox(i_ownerWindow, msgData);
				}
				else
				{
					CDtMessageData msgData =
						CDtMessageBoxHelper.GetMessageData(
						"MG_SSD_0008", "SSG31009");
					CDtMessageBoxHelper.ShowMessageBox(i_ownerWindow, msgData);
				}
			}

			return isOK;

		}

		/// <summary>
		/// その他インポートを実施します
		/// </summary>
		/// <param name="i_importFolder">インポート場所</param>
		/// <param name="i_ownerWindow">エラー時のメッセージ表示に必要なオーナーウィンドウ</param>
		/// <returns>true : 成功</returns>
		public static bool ImportBasicSettings( string i_importFolder, Window i_ownerWindow )
		{
			bool isOK = false;

			string importSysconfigPath =
				Path.Combine(i_importFolder, "SystemConfiguration.xml");

			if( File.Exists(importSysconfigPath) )
			{
				CDtSystemConfiguration exportedSystemConfig =
					new CDtSystemConfiguration();
				exportedSystemConfig.Open(importSysconfigPath);

				string selectedBrowserWindowColor = WINDOW_COLOR_BLUE;
				exportedSystemConfig.GetValueOrDefault("BrowserWindowColor", ref selectedBrowserWindowColor);
				// Each color passes through its setter, so a value outside the five names is
				// stored and later mapped to the getter's default.
				SelectedBrowserWindowColor = selectedBrowserWindowColor;

				string selectedEditorWindowColor = WINDOW_COLOR_GREEN;
				exportedSystemConfig.GetValueOrDefault("EditorWindowColor", ref selectedEditorWindowColor);
				SelectedEditorWindowColor = selectedEditorWindowColor;
			}
			else
			{
				throw new FileNotFoundException(
					"Import SystemConfiguration.xml not found.");
			}


			// スタンバイ判定を行います。
			string launchSettingPath = Path.Combine(i_importFolder, "LaunchSetting.xml");

			// The launcher file is required. A missing file throws only after the window colors
			// above have already been applied.
			if (File.Exists(launchSettingPath))
			{
				XmlDocument xdoc = new XmlDocument();
				CIwFile.Load(ref xdoc, launchSettingPath);
				
				//iBrowserがあれば
				XmlNode launcherNode = xdoc.SelectSingleNode("/Launcher/List/Process/ID[text()='elroVo.Browser.MainBrowser.exe']");
				if (launcherNode != null && launcherNode.ParentNode != null)
				{
					XmlNode autoNode = launcherNode.ParentNode.SelectSingleNode("AutoLaunch");
					if (autoNode != null)
					{
						// bool.Parse accepts "True" or "false" in any case and throws on other
						// text such as "1".
						bool autoLaunch = bool.Parse(autoNode.InnerText);
						bool isAutoLaunch = IsImageWareDesktopStandbyChecked;
						//書きかえがあれば
						if (autoLaunch != isAutoLaunch)
						{
							//書きかえ
							IsImageWareDesktopStandbyChecked = autoLaunch;
						}
					}
				}
			}
			else
			{
				throw new FileNotFoundException(
					"Import LaunchSetting.xml not found.");
			}

			// 一時ファイル
			string tempSysconfigPath= Path.Combine(i_importFolder, "TempSystemConfiguration.xml");

			// The temp file is applied last with rollback set to false. On a machine without
			// Office, a differing toolbar value therefore shows a message; the boolean result is
			// not checked here.
			importTempSystemConfiguration(tempSysconfigPath, i_ownerWindow, false);

			isOK = true;
			return isOK;

		}

		/// <summary>
		/// インポートのバックアップを実施します
		/// </summary>
		/// <param name="i_backupFolder">インポートバックアップ場所</param>
		/// <param name="i_ownerWindow">エラー時のメッセージ表示に必要なオーナーウィンドウ</param>
		/// <returns>true : 成功</returns>
		public static bool BackupBasicSettings( string i_backupFolder, Window i_ownerWindow )
		{
			bool isOK = false;

			// Besides copying the live files, this captures the current toolbar and locale in a
			// new temp file so RollbackBasicSettings can reapply them.
			backupSystemConfiguration(i_backupFolder);
			backupLaunchSetting(i_backupFolder);
			createTempSystemConfiguration(i_backupFolder);

			isOK = true;
			return isOK;

		}

		/// <summary>
		/// インポートのロールバックを実施します
		/// </summary>
		/// <param name="i_backupFolder">インポートバックアップ場所</param>
		/// <param name="i_ownerWindow">エラー時のメッセージ表示に必要なオーナーウィンドウ</param>
		/// <returns>true : 成功</returns>
		public static bool RollbackBasicSettings( string i_backupFolder, Window i_ownerWindow )
		{
			bool isOK = false;

			rollbackSystemConfiguration(i_backupFolder);
			// Files are restored first. The temp file is then re-imported with rollback set to
			// true, which suppresses the toolbar and locale messages.
			rollbackLaunchSetting(i_backupFolder);

			// 一時ファイル再インポート
			string tempSysconfigPath= Path.Combine(i_backupFolder, "TempSystemConfiguration.xml");

			importTempSystemConfiguration(tempSysconfigPath, i_ownerWindow, true);

			isOK = true;
			return isOK;

		}
		#endregion

		#region プライベートメソッド

		/// <summary>
		/// 設定値を取得します。
		/// エラー時には初期化した値で、値を取得します。
		/// </summary>
		/// <typeparam name="TValue">取得する形のデータ型</typeparam>
		/// <param name="i_key">Keyの値</param>
		/// <param name="o_value">変更する変数にパスしてください</param>
		private static void getCommonSystemSettingsValue<TValue>(string i_key, ref TValue o_value)
		{
			// The caller's initial value acts as the fallback. Each lookup first reloads the data,
			// and any CDtSystemConfigurationException moves the lookup from user data to default
			// data.
			TValue defaultValue = o_value;
			try
			{
				try
				{
					Refresh(false);
					s_systemCommonSettings.GetValue(i_key, ref defaultValue);
				}
				catch (CDtSystemConfigurationException exp)
				{
					CommonData.Logger.LogErrorException(exp);
					//デフォルトデータで設定値を取得
					try
					{
						Refresh(true);
						// Resets the fallback, in case the failed user-data lookup changed it,
						// before retrying against default data.
						defaultValue = o_value;
						s_systemCommonSettings.GetValue(i_key, ref defaultValue);
					}
					catch(CDtSystemConfigurationException defExp)
					{
						CommonData.Logger.LogErrorException( defExp );
					}
				}
				// Reached after either path. When both lookups throw, defaultValue holds what the
				// retry left in it, starting from the caller's initial value.
				o_value = defaultValue;
			}
			catch (Exception fatalExp)
			{
				// Any other exception type, including one thrown by Refresh, is logged, and
				// o_value keeps the caller's initial value because the assignment above is
				// skipped.
				CommonData.Logger.LogErrorException(fatalExp);
			}
		}

		/// <summary>
		/// 設定値を設定します。
		/// </summary>
		/// <typeparam name="TValue">設定する値のデータ型</typeparam>
		/// <param name="i_key">Keyの値</param>
		/// <param name="i_value">設定する値</param>
		private static void setCommonSystemSettingsValue<TValue>(string i_key, TValue i_value)
		{
			try
			{
				// Logs a configuration failure and rethrows it with its original stack.
				s_systemCommonSettings.SetValue(i_key, i_value);
			}
			catch (CDtSystemConfigurationException exp)
			{
				CommonData.Logger.LogErrorException(exp);
				throw;
			}

		}

		/// <summary>
		/// Office ToolbarStatus値を取得
		/// </summary>
		private static void getOfficeToolbarStatus()
		{
			if (s_officeToolbarWrapper == null)
			{
				CDtOfficeToolbarStatus officeToolbarStatus = new CDtOfficeToolbarStatus();
				s_officeToolbarWrapper = new CDtOfficeToolbarStatusWrapper(officeToolbarStatus);
			}
			// Asks the wrapper afresh on each call. Element 0 is taken as Office installed and
			// element 1 as toolbar enabled; a shorter list leaves both flags unchanged.
			s_officeToolbarStatus = s_officeToolbarWrapper.InitializeStatus();
			if (s_officeToolbarStatus.Count >= 2)
			{
				s_isOfficeInstalled = s_officeToolbarStatus[0];
				s_isOfficeToolbarEnabled = s_officeToolbarStatus[1];
			}
		}

        /// <summary>
        /// 拡張子無し拡張子設定ファイルを読み込みます
        /// </summary>
        private static void readRExtConfigurationFile()
        {

            // Expects a configuration root holding an IgnoreReaderExtension element with a value
            // attribute. Each missing level throws FormatException, which the catch below logs,
            // leaving the flag at false.
            try
            {
                if( File.Exists( XML_REXT_CONFIGURATION_FILEPATH ) )
                {
                    XmlDocument xdoc = new XmlDocument();
                    CIwFile.Load( ref xdoc, XML_REXT_CONFIGURATION_FILEPATH, false );

                    XmlNode node = xdoc[ELEMENT_DOCUMENT];
                    if( node == null )
                    {
                        // XMLフォーマットエラー
                        throw new FormatException("XML File Format Error");
                    }
                    XmlNode noExtensionUnsearchReader = node[XML_NODE_IGNORE_READER_EXTENSION];
                    if( noExtensionUnsearchReader == null )
                    {
                        // IgnoreReaderExtension エレメントがない
                        throw new FormatException("IgnoreReaderExtension node is not Exist");
                    }
                    XmlAttribute checkAttrib = noExtensionUnsearchReader.Attributes[XML_ATTRIBUTE_VALUE];
                    if( checkAttrib == null )
                    {
                        // value アトリビュートなし
                        throw new FormatException("Value Attribute is not Exist");
                    }

                    // Convert.ToBoolean accepts "True" or "false" in any case; other text throws
                    // FormatException, which is logged, and the flag stays false.
                    s_isIgnoreReaderExtension = Convert.ToBoolean( checkAttrib.Value , CultureInfo.InvariantCulture );
                }
            }
            catch( Exception ex )
            {
                CommonData.Logger.LogErrorException( ex );
                return;
            }
        }
		/// <summary>
		/// システムコンフィグをエクスポートします
		/// </summary>
		/// <param name="i_targetFolder">エクスポート場所</param>
		private static void copySystemConfiguration(string i_targetFolder)
		{
			string sysconfigPath = CDtSystemConfiguration.SystemConfigurationFilePath;
			if( File.Exists(sysconfigPath) )
			{
				// export SystemConfig.xml
				string exportSysconfigPath =
					Path.Combine(i_targetFolder, "SystemConfiguration.xml");
				// An existing file in the target folder is not overwritten.
				if( !File.Exists(exportSysconfigPath) )
				{
					CIwFile.Copy(sysconfigPath, exportSysconfigPath);
				}
			}
			else
			{
				// A missing live file is reported as FileNotFoundException. Export methods turn it
				// into a message, and backup methods ignore it.
				throw new FileNotFoundException(
					"SystemConfiguration.xml not found.");
			}
		}

		/// <summary>
		/// ランチャー設定をエクスポートします
		/// </summary>
		/// <param name="i_targetFolder">エクスポート場所</param>
		private static void copyLaunchSetting(string i_targetFolder)
		{
			string settingPath = CDtLauncherSettingHandler.LaunchSettingFilePath;
			if( File.Exists(settingPath) )
			{
				// export LaunchSetting.xml
				string exportSettingPath =
					Path.Combine(i_targetFolder, "LaunchSetting.xml");
				// Same rule as copySystemConfiguration: an existing target file is kept.
				if( !File.Exists(exportSettingPath) )
				{
					CIwFile.Copy(settingPath, exportSettingPath);
				}
			}
			else
			{
				throw new FileNotFoundException(
					"LaunchSetting.xml not found.");
			}
		}

		/// <summary>
		/// Officeアドイン状態の一時ファイルをテンポラリフォルダ内に作成します。
		/// </summary>
		/// <param name="i_targetFolder">エクスポート場所</param>
		private static void createTempSystemConfiguration(string i_targetFolder)
		{
			// Create Xml document.
			XmlDocument xdoc = new XmlDocument();
			// Builds a document such as a configuration root with IsAddInToolbarChecked
			// value="True" and, when there is a language choice, a CurrentUserLocale element
			// carrying code, id and string attributes.
			XmlDeclaration xDec = xdoc.CreateXmlDeclaration("1.0", "utf-8", null);
			xdoc.AppendChild(xDec);

			XmlElement element = xdoc.CreateElement(ELEMENT_DOCUMENT);
			xdoc.AppendChild(element);

			XmlElement adInToolbarChecked = xdoc.CreateElement("IsAddInToolbarChecked");
			// Reading IsAddInToolbarChecked loads the Office status if it has not been loaded yet.
			// bool.ToString writes "True" or "False", which the import's bool.Parse accepts.
			adInToolbarChecked.SetAttribute(XML_ATTRIBUTE_VALUE, IsAddInToolbarChecked.ToString());
			element.AppendChild(adInToolbarChecked);

            // The locale is written only when more than one language is supported, because
            // LanguageComboBoxItems stays empty on a single-language install.
            if( LanguageComboBoxItems.Count > 1 )
            {
			    XmlElement userLocale = xdoc.CreateElement("CurrentUserLocale");
                // Prefers the locale set earlier in this session over the one CIwLanguage
                // currently reports.
                CIwLocaleData localeData =
                    s_tempSetUserLocale != null ? s_tempSetUserLocale : CurrentUserLocale;
			    userLocale.SetAttribute("LocaleCode", localeData.LocaleCode);
			    userLocale.SetAttribute("LocaleId", localeData.LocaleId);
			    userLocale.SetAttribute("LocaleString", localeData.LocaleString);
			    element.AppendChild(userLocale);
            }

			// インポートファイルと区別するため、"Temp" を名前に付ける
			string exportSysconfigPath =
				Path.Combine(i_targetFolder, "TempSystemConfiguration.xml");
			CIwFile.Save(xdoc, exportSysconfigPath);
		}

		/// <summary>
		/// Office状態の一時ファイル(TempSystemConfiguration.xml)を取り込みます。
		/// </summary>
		/// <param name="i_importPath">取り込みファイル名</param>
		/// <param name="i_ownerWindow">MessageBox表示用のウィンドウ</param>
		/// <param name="i_isRollback">ロールバック時はtrue、インポート時はfalse</param>
		/// <returns>true : 成功</returns>
		private static bool importTempSystemConfiguration(string i_importPath, Window i_ownerWindow, bool i_isRollback)
		{
            bool isOK = false;

			if (File.Exists(i_importPath))
			{
				XmlDocument xmlDoc = new XmlDocument();
				CIwFile.Load(ref xmlDoc, i_importPath);

				XmlElement addInToolbarElem = xmlDoc.SelectSingleNode("/configuration/IsAddInToolbarChecked") as XmlElement;

				// A file without the toolbar element skips this part silently.
				if (addInToolbarElem != null)
				{
					bool addInToolbarChecked = bool.Parse(addInToolbarElem.GetAttribute(XML_ATTRIBUTE_VALUE));

					// The imported value is applied only when Office is installed, and the setter
					// runs only when the value differs.
					if (IsAddInToolbarEnabled)
					{
						if (IsAddInToolbarChecked != addInToolbarChecked)
						{
							IsAddInToolbarChecked = addInToolbarChecked;
						}
					}
					else
					{
						//今回のパターンは基本的にインポートの時のみ来る・・とはいえ念のため
						if (!i_isRollback && IsAddInToolbarChecked != addInToolbarChecked)
						{
							//Officeツールバー利用設定が保存対象ではあるが、
							//有効にできないＯＳのため、有効にできませんでした。
							CDtMessageData msgData =
								CDtMessageBoxHelper.GetMessageData("MG_SSD_0028", "SSG31012");
							CDtMessageBoxHelper.ShowMessageBox(i_ownerWindow, msgData);
						}
					}
				}

                XmlElement currentUserLocaleElem = xmlDoc.SelectSingleNode("/configuration/CurrentUserLocale") as XmlElement;
                if(currentUserLocaleElem != null)
                {
                    CIwLocaleData localeData = new CIwLocaleData();
					localeData.LocaleCode = currentUserLocaleElem.GetAttribute("LocaleCode");
					localeData.LocaleId = currentUserLocaleElem.GetAttribute("LocaleId");
					localeData.LocaleString = currentUserLocaleElem.GetAttribute("LocaleString");

                    // Matching ignores case and compares only code and id, not LocaleString. The
                    // entry found in the list, not the parsed data, is what gets assigned.
                    CIwLocaleData checkLocaleData = LanguageComboBoxItems.FirstOrDefault(x =>
                        x.LocaleCode.Equals(localeData.LocaleCode, StringComparison.OrdinalIgnoreCase)
                     && x.LocaleId.Equals(localeData.LocaleId, StringComparison.OrdinalIgnoreCase));

                    // Returning false here leaves the toolbar part above already applied.
                    // ImportBasicSettings and RollbackBasicSettings do not read this result and go
                    // on to return true.
                    if(checkLocaleData == null)
                    {
                        // 言語設定の「言語設定(言語名)は現在のシステムに登録されていません。」ファイルメッセージ
                        CDtMessageData msgData =
                            CDtMessageBoxHelper.GetMessageData("MG_SSD_0029",
                                localeData.LocaleString, "SSG31013");
                        CDtMessageBoxHelper.ShowMessageBox(i_ownerWindow, msgData);
                        isOK = false;
                        return isOK;
                    }
                    try
                    {
                        // During rollback the locale-change message is suppressed. The finally
                        // block restores the flag even if SetLocale throws, so later setter calls
                        // show the message again.
                        if(i_isRollback)
                        {
                            s_isShowCurrenUserLocaleMessage = false;
                        }
					    CurrentUserLocale = checkLocaleData;
                    }
                    finally
                    {
                        s_isShowCurrenUserLocaleMessage = true;
                    }
                }
			}
			else
			{
				// A missing temp file throws to the caller, for import and rollback alike.
				throw new FileNotFoundException(
					"Import TempSystemConfiguration.xml not found.");
			}
            isOK = true;
            return isOK;
		}

		/// <summary>
		/// インポート前のシステムコンフィグをバックアップします
		/// </summary>
		/// <param name="i_backupFolder">バックアップ場所</param>
		private static void backupSystemConfiguration(string i_backupFolder)
		{
			try
			{
				// Only FileNotFoundException is ignored, so a missing live file leaves no backup
				// copy; other IO failures propagate.
				copySystemConfiguration(i_backupFolder);
			}
			catch( FileNotFoundException )
			{
			}
		}
		/// <summary>
		/// インポート前の重要システムコンフィグをバックアップします
		/// </summary>
		/// <param name="i_backupFolder">バックアップ場所</param>
		private static void backupLaunchSetting(string i_backupFolder)
		{
			try
			{
				copyLaunchSetting(i_backupFolder);
			}
			catch( FileNotFoundException )
			{
			}
		}

		/// <summary>
		/// インポートをロールバックします。
		/// </summary>
		/// <param name="i_backupFolder">バックアップ場所</param>
		private static void rollbackSystemConfiguration(string i_backupFolder)
		{
			string backupSysconfigPath =
				Path.Combine(i_backupFolder, "SystemConfiguration.xml");
			// Restores the live SystemConfiguration.xml from the backup folder.
			rollbackCore(backupSysconfigPath, CDtSystemConfiguration.SystemConfigurationFilePath);
		}
		/// <summary>
		/// インポートによる直前の重要システムコンフィグ状態に戻します
		/// </summary>
		/// <param name="i_backupFolder">バックアップ場所</param>
		private static void rollbackLaunchSetting(string i_backupFolder)
		{
			string backupPath = Path.Combine(i_backupFolder, "LaunchSetting.xml");
			rollbackCore(backupPath, CDtLauncherSettingHandler.LaunchSettingFilePath);
		}

		/// <summary>
		/// インポートによる直前状態に戻します
		/// </summary>
		/// <param name="i_backupPath">バックアップ場所</param>
		/// <param name="i_targetPath">インポート前のコンフィグ場所</param>
		private static void rollbackCore(string i_backupPath, string i_targetPath)
		{
			// The target is deleted first and the backup copied over it with overwrite. When the
			// backup folder has no copy, the target stays deleted, matching the case where backup
			// found no live file to copy.
			if( File.Exists(i_targetPath) )
			{
				CIwFile.Delete(i_targetPath);
			}
			if( File.Exists(i_backupPath) )
			{
				CIwFile.Copy(i_backupPath, i_targetPath, true);
			}
		}
		#endregion
	}
}
