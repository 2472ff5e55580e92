using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Editor.Annotation.SettingsImportExport
{
    /// <summary>
    /// 設定情報エクスポートインポートツール利用情報
    /// </summary>
    internal static class CDtDefines
    {
        /// <summary>
        /// モジュールID
        /// </summary>
        public const string MODULE_ID = "ASI";

        /// <summary>
        /// ログクラス
        /// </summary>
        public static readonly CIwLogger LOGGER = CIwLogManager.GetLogger(MODULE_ID);

        /// <summary>スタンプ設定ファイル名</summary>
        public const string FILE_NAME_STAMP_SETTING = "UserStamp.xml";

        /// <summary>印影設定ファイル名</summary>
        public const string FILE_NAME_ESEAL_SETTING = "UserESeal.xml";

        /// <summary>設定ID ユーザー定義スタンプ</summary>
        public const string SETTING_ID_STAMP = "StampSettings";

        /// <summary>設定ID ユーザー提供印影</summary>
        public const string SETTING_ID_ESEAL = "ESealSettings";

        /// <summary>設定ID 注釈サムネイル</summary>
        public const string SETTING_ID_FAVORITE = "FavoriteAnnotationSettings";
    }
}
