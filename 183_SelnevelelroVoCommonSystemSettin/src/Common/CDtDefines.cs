using System;

using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Library.Data;

namespace Selnevel.elroVo.Common.SystemSettings.Common {
    /// <summary>
    /// Binderシステム設定内のみで使用する定数定義
    /// </summary>
    public static class CDtDefines {
        #region Define
        /// <summary>
        /// モジュールID(メッセージ出力画面、Logger、CIwException、エラー例外で使用する共通定数)
        /// </summary>
        internal const string MODULE_ID = "SSG";

        /// <summary>
        /// コンポーネントID
        /// </summary>
        public const string COMPONENT_ID = "SystemSettings";

        /// <summary>
        /// システム設定のidを定義
        /// </summary>
        public const string SETTING_ID_SYSTEMSETTINGS = "SystemSettings";

        /// <summary>
        /// システム設定のidで、必要部分のみ設定するidを定義
        /// </summary>
        public const string SETTING_ID_SYSTEMSETTINGS_PART = "SystemSettingsPart";
        /// <summary>
        /// 設定EXPORT時のXMLファイル名
        /// </summary>
        public const string SETTING_EXPORT_INFORMATION_FILE = "ExportFileInfo.xml";

        /// <summary>
        /// 設定EXPORT時のXMLファイル ノード
        /// </summary>
        public const string SETTING_EXPORT_XML_NODE_ROOT = "Export";
        /// <summary>
        /// 設定EXPORT時のXMLファイル バージョンノード
        /// </summary>
        public const string SETTING_EXPORT_XML_NODE_VERSION = "Version";
        /// <summary>
        /// 設定EXPORT時のXMLファイル バージョン属性値
        /// </summary>
        public const string SETTING_EXPORT_XML_ATTR_VERSION_VALUE = "value";

        /// <summary>
        /// 設定EXPORT時のXMLファイル バインダーアプリケーションリスト
        /// </summary>
        public const string SETTING_EXPORT_XML_NODE_APPLICATION_LIST = "ApplicationList";
        /// <summary>
        /// 設定EXPORT時のXMLファイル バインダーアプリケーション
        /// </summary>
        public const string SETTING_EXPORT_XML_NODE_APPLICATION = "Application";
        /// <summary>
        /// 設定EXPORT時のXMLファイル バインダーアプリケーションタイプ属性
        /// </summary>
        public const string SETTING_EXPORT_XML_ATTR_APPLICATION_TYPE = "type";
        /// <summary>
        /// 設定EXPORT時のXMLファイル 内容バージョン
        /// </summary>
        public const string SETTING_EXPORT_XML_VERSION = "1.0";
        #endregion

        #region field
        /// <summary>
        /// エディション情報
        /// </summary>
        static EditionType s_EditionType = EditionType.None;
        #endregion

        #region property
        /// <summary>
        /// Logger
        /// </summary>
        internal static CIwLogger Logger {
            get {
                // The logger is fetched by module ID on every access. The same ID, "SSG", also
                // prefixes the error codes built in the settings manager.
                return CIwLogManager.GetLogger(CDtDefines.MODULE_ID);
            }
        }

        /// <summary>
        /// 現在のエディションがスタンダードかどうかを判定し、Trueであればスタンダードとして処理を行う
        /// </summary>
        public static bool IsStandardEdition {
            get {
                // The edition is queried once and cached. None serves as the not-yet-read
                // marker, so if GetEdition itself returns None, the query is repeated on
                // every access.
                if (s_EditionType == EditionType.None) {
                    s_EditionType = CIwAppEnvironment.GetEdition();
                }
                // Any edition other than Standard gives false, including None.
                if (s_EditionType != EditionType.Standard) {
                    return false;
                }

                return true;
            }
        }
        #endregion

    }
}
