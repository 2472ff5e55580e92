using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Feeder.FeederSystemSettingsPlugin
{
    /// <summary>
    /// システム設定ダイアログ 定種クラス
    /// </summary>
    static internal class CDtDefines
    {
        // --------------------------------------------------------------------------------------
        // モジュール名

        /// <summary>
        /// Feederフォルダ   
        /// </summary>
        public const string FEEDER_FOLDER = "Feeder"; 

        /// <summary>
        /// Deprecant自動起動
        /// </summary>
        /// <remarks>非推奨</remarks>
        public const bool DEFAULT_IS_AUTO_LAUNCH = true;

        /// <summary>
        /// Deprecant未読のみ表示
        /// </summary>
        /// <remarks>非推奨</remarks>
        public const bool DEFAULT_IS_UNREADONLY = false;

        /// <summary>
        /// ダイアログモジュールID
        /// </summary>
        public const string MODULE_ID_SYSTEM_SETTING_DIALOG = "FED";

        // --------------------------------------------------------------------------------------
        // ファイル名

        /// <summary>
        /// ユーザーAppData用起動設定ファイル名(サブフォルダなし)
        /// </summary>
        public const string LAUNCH_SETTING_FILE_NAME = "LaunchSetting.xml";

        /// <summary>
        /// システム設定ファイル名(サブフォルダなし)
        /// </summary>
        public const string SYSTEM_SETTING_FILE_NAME = "SystemSetting.xml";

        /// <summary>
        /// デフォルトシステム設定ファイル名(サブフォルダなし)
        /// </summary>
        public const string DEFAULT_SYSTEM_SETTING_FILE_NAME = "DefaultSystemSetting.xml";

        /// <summary>
        /// システム設定ファイルプロパティ情報：自動起動
        /// </summary>
        public const string SYSTEM_SETTING_PROPERTY_AUTO_LAUNCH = "AutoLaunch";

        /// <summary>
        /// システム設定ファイルプロパティ情報：未読のみ表示
        /// </summary>
        public const string SYSTEM_SETTING_PROPERTY_UNREAD_ONLY_MODE = "UnRead Only Mode";

        /// <summary>
        /// ProgramData用起動設定パス
        /// </summary>
        public static readonly string LAUNCH_SETTING_FILE_PROGDATAPATH = CIwAppEnvironment.GetCommonAppDataPath("TaskTray", LocaleType.Neutral) + "\\";

        /// <summary>
        /// ユーザーAppData用起動設定ファイルパス
        /// </summary>
        public static readonly string LAUNCH_SETTING_FILE_USERDATAPATH = CIwAppEnvironment.GetLocalAppDataPath("TaskTray", LocaleType.Neutral) + "\\";


        /// <summary>
        /// ProgramData用システム設定ファイルパス
        /// </summary>
        public static readonly string SYSTEM_SETTING_FILE_PROGDATAPATH = CIwAppEnvironment.GetCommonAppDataPath(CDtDefines.FEEDER_FOLDER, LocaleType.Neutral) + "\\";

        /// <summary>
        /// ユーザーAppData用システム設定ファイルパス
        /// </summary>
        public static readonly string SYSTEM_SETTING_FILE_USERDATAPATH = CIwAppEnvironment.GetLocalAppDataPath(CDtDefines.FEEDER_FOLDER, LocaleType.Neutral) + "\\";

        /// <summary>
        /// ロガーセット
        /// </summary>
        public static readonly CIwLogger Logger = CIwLogManager.GetLogger(MODULE_ID_SYSTEM_SETTING_DIALOG);
    }
}
